/*
 * Renders one shop entry from its data and an optional store product, and provides a shake
 * animation used as a refusal cue. Setup fills the images and the top text, then adds a price
 * plate unless the item is coming soon. The owning shop wires OnClick and stores Info.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

[RequireComponent(typeof(Button))]
public class ShopItem : MonoBehaviour {
    [SerializeField] private Image _backImage;
    [SerializeField] private Image _iconImage;
    [SerializeField] private TMPro.TextMeshProUGUI _topText;
    [SerializeField] private Transform _plateHolder;
    [SerializeField] private GameObject _descPlatePrefab;
    [SerializeField] private GameObject _pricePlatePrefab;

    public Button.ButtonClickedEvent OnClick => gameObject.GetComponent<Button>().onClick;
    public ShopItemData Info { get; set; }

    public bool Visible { set => gameObject.SetActive(value); }

    public void Setup(ShopItemData info, Product product) {
        _backImage.sprite = info.backImage;
        _iconImage.sprite = info.iconImage;
        // The store's localized description is used only when the data has none; when neither
        // exists, the prefab's text stays.
        if(product != null && string.IsNullOrEmpty(info.description)) {
            _topText.text = product.metadata.localizedDescription;
        } else { 
            if(!string.IsNullOrEmpty(info.description)) {
                _topText.text = info.description;
            } 
        } 

        if(info.type != ShopItemData.PurchaiseType.comingSoon) {
            var priceText = Instantiate(_pricePlatePrefab, _plateHolder, false);
            var pPlate = priceText.GetComponent<ShopItem_TextPlate>();
            switch(info.price.type) {
                case ShopPrice.Type.Inapp: pPlate.Text = product.metadata.localizedPriceString; break;
                case ShopPrice.Type.Silver: pPlate.Text = info.price.stringValue; break;
                case ShopPrice.Type.Gold: pPlate.Text = info.price.stringValue; break;
                // A single space is the marker the plate uses to show its ad icon.
                case ShopPrice.Type.Advertising: pPlate.Text = " "; break;
                default: throw new System.ArgumentOutOfRangeException();
            }
        }
    }

    public void Shake() {
        StartCoroutine(ShakeCrt());
    }

    /// <summary>
    /// Jitters the item by up to 10 units on x and y each frame for half a second of scaled time,
    /// then restores the start position.
    /// </summary>
    private System.Collections.IEnumerator ShakeCrt() {
        float timer = 0.5f;
        Vector3 pos = transform.localPosition;
        float dist = 10;
        while(timer > 0) {
            transform.localPosition = pos + new Vector3(Random.Range(-dist, dist), Random.Range(-dist, dist), 0);
            timer -= Time.deltaTime;
            yield return null;
        }
        transform.localPosition = pos;
    }
}
