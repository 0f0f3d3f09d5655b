/*
 * Drives the MainMenu scene through typed commands and checks the character carousel, buying
 * chickens with silver, the lobby tabs, turning the shown chicken by touch, and the shop's paid,
 * video and store items. Each test starts with 100 silver, 5 gold and only chicken 0 owned, and
 * the asserted balances follow from those values. The four carousel entries run Chicken, Rooster,
 * Duck, Turkey, and ToggleLeft on the first entry wraps round to Turkey.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void MainMenuOpensOnTheFirstChickenAndSendsFirstTimeLoadedOnce()
    {
        // The first menu load logs FirstTimeLoaded; a second load does not log it again.
        Player.Instance.FirstLoad = 1;
        Player.Instance.League = 1;
        var log = Logged("load MainMenu", "wait 0.1");
        Assert.Equal("Chicken", Text("ChickenName"));
        Assert.Equal("Battle", Text("BattleTitle"));
        Assert.Equal(Player.Instance.Name, Find<UnityEngine.UI.InputField>("PlayerName").text);
        Assert.Equal(("5", "100"), (Text("Gold"), Text("Silver")));
        // The icon is the very sprite object stored for league 1.
        Assert.Same(Settings.Instance.LeagueInfo[1].Icon, Find<UnityEngine.UI.Image>("LeagueIcon").sprite);
        Assert.Contains("FirstTimeLoaded", log);
        Assert.DoesNotContain("FirstTimeLoaded", Logged("load MainMenu", "wait 0.1"));
    }

    [Fact]
    public void BrowsingWrapsShowsTheButtonStateAndMakesOwnedChickensCurrent()
    {
        // Owning the Duck (index 2) lets Toggle 2 make it current. Turkey shows Coming soon, and
        // Rooster, reached by wrapping right twice from Turkey, shows its price of 150.
        Player.Instance.OwnedSkins.Add(2);
        Do("load MainMenu", "send CharactersList ToggleLeft", "wait 0.05");
        Assert.Equal(("Turkey", "Coming soon"), (Text("ChickenName"), Text("BattleTitle")));
        Do("send CharactersList ToggleRigth", "send CharactersList ToggleRigth", "wait 0.05");
        Assert.Equal(("Rooster", "150"), (Text("ChickenName"), Text("Price")));
        Assert.Equal(0, Player.Instance.CurrentChicken);
        // Toggling to an owned entry makes it current, turns its icon yellow and the previous one
        // gray, and leaves only the Duck's model under CharactersList.
        Do("send CharactersList Toggle 2");
        Assert.Equal(2, Player.Instance.CurrentChicken);
        Assert.Equal("Battle", Text("BattleTitle"));
        Assert.Equal(Color.yellow, Find<UnityEngine.UI.Image>("Icon2").color);
        Assert.Equal(Color.gray, Find<UnityEngine.UI.Image>("Icon0").color);
        Assert.Equal(new[] { "Duck(Clone)" }, GameObject.Find("CharactersList").GetComponentsInChildren<Animator>().Select(a => a.name));
    }

    [Fact]
    public void TheButtonBuysTheShownChickenOnlyWithEnoughSilver()
    {
        // At 100 silver the Rooster's price of 150 is refused and nothing changes. At exactly 150
        // the purchase leaves 0 silver, makes the Rooster owned and current, and logs the cost as
        // a negative amount.
        Do("load MainMenu", "send CharactersList Toggle 1", "click Buy");
        Assert.Equal(100, Player.Instance.Silver);
        Assert.DoesNotContain(1, Player.Instance.OwnedSkins);
        Player.Instance.Silver = 150;
        var log = Logged("click Buy");
        Assert.Equal((0, 1), (Player.Instance.Silver, Player.Instance.CurrentChicken));
        Assert.Contains(1, Player.Instance.OwnedSkins);
        Assert.Equal("Battle", Text("BattleTitle"));
        Assert.Contains("CoinsSpentSkin amount=-150, item=Rooster", log);
    }

    [Fact]
    public void UnlockCharacterBuysAnAffordableEntryOnce()
    {
        Do("load MainMenu");
        // At 100 silver UnlockCharacter 2 is refused. At 450 the first call costs 200, and the
        // repeat call charges nothing, leaving 250 silver with entries 0 and 2 owned.
        Assert.Contains("not enough money", Logged("send BuySkin UnlockCharacter 2", "wait 0.05"));
        Player.Instance.Silver = 450;
        Do("send BuySkin UnlockCharacter 2", "wait 0.05", "send BuySkin UnlockCharacter 2");
        Assert.Equal(250, Player.Instance.Silver);
        Assert.Equal(new[] { true, false, true, false }, Find<BuySkin>("BuySkin")._isOwnedCharacter);
    }

    [Fact]
    public void BattleOpensTheMatchWithTheCurrentChicken()
    {
        Player.Instance.OwnedSkins.Add(1);
        // The Rooster is already owned, so the Buy button opens the Game scene with the Rooster as
        // the player's model and charges nothing.
        Do("load MainMenu", "send CharactersList Toggle 1", "click Buy");
        Assert.Equal("Game", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal("Rooster(Clone)", GameObject.Find("Player").GetComponentInChildren<Animator>().name);
    }

    [Fact]
    public void LobbyTabsShowOnePageAndHighlightItsTab()
    {
        // Activating a tab leaves only its page active, hiding the lobby page and its Chicken3D,
        // and colours that tab yellow and the others gray.
        Do("load MainMenu", "send LobbyUI Activate store");
        Assert.Equal(new[] { false, false, true, false },
            new[] { "LobbyPage", "Chicken3D", "StorePage", "LeaderboardPage" }.Select(n => GameObject.Find(n) != null));
        Assert.Equal(Color.yellow, Find<UnityEngine.UI.Image>("StoreTab").color);
        Assert.Equal(Color.gray, Find<UnityEngine.UI.Image>("LobbyTab").color);
        Do("send LobbyUI Activate leaderboard");
        Assert.Equal("Leaderboard", Text("Title"));
    }

    [Fact]
    public void DraggingOnTheShownChickenTurnsIt()
    {
        // After the touch command with 0 0 50, the chicken's yaw, taken as atan2 of forward x over
        // forward z, is -10 degrees.
        Do("load MainMenu", "touch 0 0 50");
        var forward = GameObject.Find("Chicken(Clone)").transform.forward;
        Assert.Equal(-10, System.Math.Atan2(forward.x, forward.z) * 180 / System.Math.PI, 1);
    }

    [Fact]
    public void ShopChargesRewardsAndHidesItsItems()
    {
        Player.Instance.Gold = 10;
        Do("load MainMenu", "send LobbyUI Activate store", "wait 0.05");
        // Item finds a shop item by its description. Buy clicks it by its index among the active
        // ShopItem(Clone) objects, so hidden items shift the indexes, and returns what was logged.
        ShopItem Item(string description) => GameObject.all.Select(g => g.GetComponent<ShopItem>()).First(i => i?.Info?.description == description);
        string Buy(string description) => Logged($"click ShopItem(Clone) {GameObject.all.Where(g => g.name == "ShopItem(Clone)" && g.activeInHierarchy).ToList().IndexOf(Item(description).gameObject)}", "wait 0.05");

        Buy("5 gold");
        // After a purchase, the 5 gold item is no longer at the origin of its parent.
        Assert.NotEqual(Vector3.zero, Item("5 gold").transform.localPosition);
        Buy("500 silver");
        Buy("5 gold");
        Assert.Equal((300, 5), (Player.Instance.Silver, Player.Instance.Gold));
        // The video item pays 50 silver only after the watch command, and then hides itself.
        Assert.Contains("rewarded video shown", Buy("Watch a video: 50 silver"));
        Assert.Equal(300, Player.Instance.Silver);
        Do("watch");
        Assert.Equal(350, Player.Instance.Silver);
        Assert.False(Item("Watch a video: 50 silver").gameObject.activeSelf);
        var failed = 0;
        // Buying the 50 gold pack fails once and leaves gold unchanged. Invoking
        // onPurchaseComplete with the gold_pack product then adds 50 gold.
        ShopUI.Instance.onPurchaseFailed.AddListener((product, reason) => failed++);
        Buy("50 gold");
        Assert.Equal((1, 5), (failed, Player.Instance.Gold));
        ShopUI.Instance.onPurchaseComplete.Invoke(UnityEngine.Purchasing.CodelessIAPStoreListener.Instance.GetProduct("gold_pack"));
        Assert.Equal(55, Player.Instance.Gold);
        // Unlocking the Duck costs 200 silver, adds it to the owned skins and hides the item. New
        // chickens changes neither balance.
        Buy("Unlock the Duck");
        Assert.Equal(150, Player.Instance.Silver);
        Assert.Contains(2, Player.Instance.OwnedSkins);
        Assert.False(Item("Unlock the Duck").gameObject.activeSelf);
        Buy("New chickens");
        Assert.Equal((150, 55), (Player.Instance.Silver, Player.Instance.Gold));
    }
}
