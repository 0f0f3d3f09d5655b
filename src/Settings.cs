/*
 * Holds one shared set of tuning numbers, leagues and shop catalogue, reached through Instance.
 * GameController reads BotsCount once when a match starts, and reads a range each time it picks a
 * bot delay, a car speed or a road's next spawn time, so changing a range mid-match takes effect
 * at the next pick.
 */
using System.Collections.Generic;
using ChickenRoad.Const;
using UnityEngine;

/// <summary>
/// Tuning and catalogue data for the menu and the match.
/// </summary>
public class Settings
{
    public static Settings Instance { get; } = new Settings();

    public float PlayerSpeed = 4f;
    public float BotSpeed = 3.5f;
    public float LogShowTime = 3f;
    /// <summary>
    /// 1 at every start; MenuGUI clears it on later launches.
    /// </summary>
    public int FirstSession = 1;
    /// <summary>
    /// Bots start at z = 1.5, 3 and so on up to 13.5, one BotSpacing apart.
    /// </summary>
    public int BotsCount = 9;
    public MinMax BotControlDelay = new MinMax(0.2f, 0.6f);
    /// <summary>
    /// This is a magnitude; GameController makes it negative on roads 2 and 3.
    /// </summary>
    public MinMax CarSpeed = new MinMax(5f, 9f);
    /// <summary>
    /// Each road waits 2 to 5 seconds between cars, timed separately per road.
    /// </summary>
    public MinMax CarSpawnDelay = new MinMax(2f, 5f);

    /// <summary>
    /// Each league's down threshold equals the up threshold of the league before it: 300 for Silver
    /// and 1000 for Gold.
    /// </summary>
    public List<League> LeagueInfo = new List<League>
    {
        new League {Name = "Bronze", Icon = new Sprite {name = "bronze"}, KValue = 1f, SValue = 0f, ScoreToUpLeague = 300, ScoreToDownLeague = 0},
        new League {Name = "Silver", Icon = new Sprite {name = "silver"}, KValue = 0.8f, SValue = 100f, ScoreToUpLeague = 1000, ScoreToDownLeague = 300},
        new League {Name = "Gold", Icon = new Sprite {name = "gold"}, KValue = 0.6f, SValue = 150f, ScoreToUpLeague = 3000, ScoreToDownLeague = 1000},
    };

    /// <summary>
    /// The Duck unlock pays skin 2 at 200 silver, matching the Duck's charID and price; the video
    /// item leaves stringValue and intValue unset, and the in-app item carries its product id.
    /// </summary>
    public ShopData ShopData = new ShopData
    {
        topPanel = new List<ShopItemData>
        {
            new ShopItemData {description = "5 gold", type = ShopItemData.PurchaiseType.oneTime,
                price = new ShopPrice {type = ShopPrice.Type.Silver, stringValue = "300", intValue = 300},
                rewards = {new ShopReward {type = ShopReward.Type.Gold, intValue = 5}}},
            new ShopItemData {description = "500 silver", type = ShopItemData.PurchaiseType.oneTime,
                price = new ShopPrice {type = ShopPrice.Type.Gold, stringValue = "10", intValue = 10},
                rewards = {new ShopReward {type = ShopReward.Type.Silver, intValue = 500}}},
            new ShopItemData {description = "Watch a video: 50 silver", type = ShopItemData.PurchaiseType.oneTime,
                price = new ShopPrice {type = ShopPrice.Type.Advertising},
                rewards = {new ShopReward {type = ShopReward.Type.Silver, intValue = 50}}},
            new ShopItemData {description = "50 gold", type = ShopItemData.PurchaiseType.oneTime,
                price = new ShopPrice {type = ShopPrice.Type.Inapp, stringValue = "gold_pack"},
                rewards = {new ShopReward {type = ShopReward.Type.Gold, intValue = 50}}},
        },
        bottomPanel = new List<ShopItemData>
        {
            new ShopItemData {description = "Unlock the Duck", type = ShopItemData.PurchaiseType.unlock,
                price = new ShopPrice {type = ShopPrice.Type.Silver, stringValue = "200", intValue = 200},
                rewards = {new ShopReward {type = ShopReward.Type.Skin, intValue = 2}}},
            new ShopItemData {description = "New chickens", type = ShopItemData.PurchaiseType.comingSoon,
                price = new ShopPrice {type = ShopPrice.Type.Gold, stringValue = "", intValue = 0}},
        },
    };
}
