using UnityEngine;

public class TimeScaleDebug : MonoBehaviour {
    [SerializeField] private TMPro.TextMeshProUGUI TextField;

    /// <summary>
    /// Runs in LateUpdate, so it shows timeScale after any Update changes in this frame.
    /// </summary>
    void LateUpdate () {
        TextField.text = Time.timeScale.ToString();
	}
}
