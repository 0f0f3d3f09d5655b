/*
 * Builds the shop from two configured panel lists and runs purchases for four price kinds. Silver
 * and gold are deducted and rewarded at once. In-app rewards arrive through OnPurchaseComplete,
 * and ad rewards arrive from the rewarded-video callback. Every reward ends in UpdateItemsState,
 * which hides items that should no longer be offered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;

public class ShopUI : IAPListener {
    [SerializeField] private GameObject _shopItemPrefab;
    [SerializeField] private ShopPanel _panel1;
    [SerializeField] private ShopPanel _panel2;
    private List<ShopItem> _items = new List<ShopItem>();
    public static ShopUI Instance { get; private set; }

    private void Awake() {
        // Keeps this listener tied to its scene instead of persisting across scene loads.
        dontDestroyOnLoad = false;
        Instance = this;
    }

    private void Start() {
        // Registers with the store listener so purchase events reach this object; OnDestroy undoes
        // it.
        CodelessIAPStoreListener.Instance.AddListener(this);
        onPurchaseComplete.AddListener(OnPurchaseComplete);
        onPurchaseFailed.AddListener(OnPurchaseFail);
        foreach(var item in Settings.Instance.ShopData.topPanel) {
            Product product = null;
            if(item.price.type == ShopPrice.Type.Inapp) {
                product = CodelessIAPStoreListener.Instance.GetProduct(item.price.stringValue);
                // Unavailable in-app products get no item at all, so they never appear.
                if(product.availableToPurchase == false) continue;
            }
            var sItem = Instantiate(_shopItemPrefab, _panel1.ItemsHolder, false);
            var component = sItem.GetComponent<ShopItem>();
            component.Setup(item, product);
            // Each loop pass declares its own component and product, so every lambda buys its own
            // item.
            component.OnClick.AddListener(() => { ProcessBuy(component, product); });
            component.Info = item;
            _items.Add(component);
        }

        foreach(var item in Settings.Instance.ShopData.bottomPanel) {
            Product product = null;
            if(item.price.type == ShopPrice.Type.Inapp) {
                product = CodelessIAPStoreListener.Instance.GetProduct(item.price.stringValue);
                if(product.availableToPurchase == false) continue;
            }
            var sItem = Instantiate(_shopItemPrefab, _panel2.ItemsHolder, false);
            var component = sItem.GetComponent<ShopItem>();
            component.Setup(item, product);
            component.OnClick.AddListener(() => { ProcessBuy(component, product); });
            component.Info = item;
            _items.Add(component);
        }
        // OnEnable can run before Start on first activation, while the list is still empty, so
        // visibility is set here once the items exist.
        UpdateItemsState();
    }

    private void OnDestroy() {
        CodelessIAPStoreListener.Instance.RemoveListener(this);
    }

    private void OnPurchaseFail(Product product, PurchaseFailureReason reason) {}

    private void OnPurchaseComplete(Product product) {
        List<ShopItemData> items = new List<ShopItemData>();
        // Finds data entries whose price id equals the bought product id; the first match, top
        // panel before bottom, supplies the rewards.
        items.AddRange(Settings.Instance.ShopData.topPanel.Where(n => n.price.stringValue == product.definition.id).ToList());
        items.AddRange(Settings.Instance.ShopData.bottomPanel.Where(n => n.price.stringValue == product.definition.id).ToList());
        ApplyReward(items[0]);
    }

    private void OnEnable() {
        UpdateItemsState();
    }

    public void UpdateItemsState() {
        foreach(var item in _items) {
            item.Visible = IsShopItemVisible(item.Info);
        }
    }

    private void ProcessBuy(ShopItem item, Product product) {
        var info = item.Info;
        if(IsShopItemAvailable(info) == false) {
            // Coming-soon items and items the player cannot afford shake instead of being bought.
            item.Shake();
            return;
        }
        switch(info.price.type) {
            case ShopPrice.Type.Inapp:
                CodelessIAPStoreListener.Instance.InitiatePurchase(item.Info.price.stringValue);
                break;
            case ShopPrice.Type.Silver: {
                // Example: with 120 silver and a price of 100, the check passes, 100 is deducted
                // leaving 20, and the rewards are granted.
                Player.Instance.Silver -= info.price.intValue;
                ApplyReward(info);
                break;
            }
            case ShopPrice.Type.Gold: {
                Player.Instance.Gold -= info.price.intValue;
                ApplyReward(info);
                break;
            }
            case ShopPrice.Type.Advertising: {
                // IsShopItemAvailable has shown the video; the reward comes once it is watched
                break;
            }
        }
    }

    private void ApplyReward(ShopItemData info) {
        // Grants every reward in the entry in order. An unknown reward type throws, but only after
        // the earlier rewards in the list have already been applied.
        foreach(var reward in info.rewards) {
            switch(reward.type) {
                case ShopReward.Type.Silver: {
                    Player.Instance.Silver += reward.intValue;
                    Analytics.Soft_currency("CoinsBougth", reward.intValue);
                    break;
                }
                case ShopReward.Type.Gold: {
                    Player.Instance.Gold += reward.intValue;
                    break;
                }
                case ShopReward.Type.Skin: {
                    // Builds a copy of the owned list with the new skin id appended and assigns it
                    // back, rather than adding in place.
                    Player.Instance.OwnedSkins = new List<int>(Player.Instance.OwnedSkins) { reward.intValue };
                    break;
                }
                default: throw new ArgumentOutOfRangeException();
            }
        }

        UpdateItemsState();
    }

    /// <summary>
    /// Returns whether a click may proceed. For ad prices it returns true immediately after
    /// starting the video, and the video's completion callback applies the reward, so this check
    /// has a side effect.
    /// </summary>
    private bool IsShopItemAvailable(ShopItemData info) {
        if(info.type == ShopItemData.PurchaiseType.comingSoon) return false;
        switch(info.price.type) {
            case ShopPrice.Type.Inapp: return true;
            case ShopPrice.Type.Silver: return Player.Instance.Silver >= info.price.intValue;
            case ShopPrice.Type.Gold: return Player.Instance.Gold >= info.price.intValue;
            case ShopPrice.Type.Advertising: {
                AdModule.Instance.ShowRewardBasedVideo(() => ApplyReward(info));
                return true;
            }
            default: throw new ArgumentOutOfRangeException();
        }
    }

    private bool IsShopItemVisible(ShopItemData info) {
        switch(info.type) {
            case ShopItemData.PurchaiseType.oneTime: {
                    // One-time ad items are visible only while a rewarded video is loaded.
                    if(info.price.type == ShopPrice.Type.Advertising) {
                        return AdModule.Instance.IsRewardedLoaded();
                    } else {
                        return true;
                    }
                }
            case ShopItemData.PurchaiseType.comingSoon: return true;
            // An unlock item hides as soon as any one of its skin rewards is owned.
            case ShopItemData.PurchaiseType.unlock: {
                foreach(var reward in info.rewards) {
                    if(reward.type == ShopReward.Type.Skin && Player.Instance.OwnedSkins.Contains(reward.intValue)) {
                        return false;
                    }
                }
                return true;
            }
        }
        throw new ArgumentOutOfRangeException();
    }
}
