using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One item of the shop catalogue.
/// </summary>
public class ShopItemData
{
    public enum PurchaiseType
    {
        oneTime,
        comingSoon,
        unlock
    }

    public Sprite backImage;
    public Sprite iconImage;
    public string description;
    public PurchaiseType type;
    public ShopPrice price;
    public List<ShopReward> rewards = new List<ShopReward>();
}

/// <summary>
/// What an item costs: an in-app product id in stringValue, or coins (stringValue is the shown
/// price, intValue the charged one), or a rewarded video.
/// </summary>
public class ShopPrice
{
    public enum Type
    {
        Inapp,
        Silver,
        Gold,
        Advertising
    }

    public Type type;
    public string stringValue;
    public int intValue;
}

public class ShopReward
{
    public enum Type
    {
        Silver,
        Gold,
        Skin
    }

    public Type type;
    public int intValue;
}

public class ShopData
{
    public List<ShopItemData> topPanel;
    public List<ShopItemData> bottomPanel;
}
