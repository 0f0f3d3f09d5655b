/*
 * Shows a price string; the exact value " " marks an ad-paid item and turns on the optional ad
 * image.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItem_TextPlate : MonoBehaviour {
    [SerializeField] private GameObject _adImage;
    private Text _text;

    public string Text { set { _text.text = value;
                              if(_adImage != null)
                                _adImage.SetActive(value == " ");
                            } }
    private void Awake() {
        _text = gameObject.GetComponent<Text>();
    }
}
