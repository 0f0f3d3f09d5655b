/*
 * Switches a button Image between selected and unselected color and sprite pairs through the
 * write-only Select property.
 */
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(Image))]
public class ButtonColorHelper : MonoBehaviour {
    [SerializeField] private Color colorSelect = Color.yellow;
    [SerializeField] private Color colorUnselect = Color.gray;
    [SerializeField] private Sprite spriteSelect;
    [SerializeField] private Sprite spriteUnselect;
    private Image _img;
    public bool Select {
        set {
            // The lazy lookup lets Select work before any other initialization in this component
            // has run.
            if (_img == null)
                _img = gameObject.GetComponent<Image>();
            _img.color = value ? colorSelect : colorUnselect;
            _img.sprite = value ? spriteSelect : spriteUnselect;
        }
    }
}
