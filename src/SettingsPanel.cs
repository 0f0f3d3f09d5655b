/*
 * Binds the settings panel's controls to the shared Options. Avatar and controls choices are
 * written straight through, and Show and Close pause and unpause the game around the panel's
 * visibility.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsPanel : MonoBehaviour {
    [SerializeField] private Dropdown _avatarSelect;
    [SerializeField] private Button _closeButton;
    [SerializeField] private Toggle _controlsType;

    // Use this for initialization
    private void Start () {
        _closeButton.onClick.AddListener(Close);
        _avatarSelect.onValueChanged.AddListener(OnAvatarChanged);
        _controlsType.onValueChanged.AddListener(OnControlsChanged);
        // The toggle is the inverse of TwoButtonsControlls. Setting it after the listener is
        // attached can fire OnControlsChanged, which only writes back the same value.
        _controlsType.isOn = !Options.Instance.TwoButtonsControlls;
    }

    private void OnControlsChanged(bool val) {
        Options.Instance.TwoButtonsControlls = !val;
    }

    private void OnAvatarChanged (int id) {
        Options.Instance.UpdateAvatar(_avatarSelect.options[id].text);
    }

    private void OnDestroy() {
        _closeButton.onClick.RemoveAllListeners();
    }

    private void Close() {
        Options.Instance.SetPause(false);
        gameObject.SetActive(false);
    }

    public void Show() {
        Options.Instance.SetPause(true);
        gameObject.SetActive(true);
    }

}
