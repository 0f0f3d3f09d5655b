// The start's scenes: builds "MainMenu" and "Game" in code, the way their scene files would, with
// blank placeholder art and every serialized reference the scripts read. Prefabs sit under an
// inactive holder, so they never run but their clones do.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ChickenRoad;
using ChickenRoad.Const;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>The one chicken list both scenes share.</summary>
    public static readonly PlayerInformation Info = new PlayerInformation();

    /// <summary>
    /// Must run before any scene load, since these names are what load commands and MatchMakingUI
    /// pass to SceneManager.LoadScene.
    /// </summary>
    public static void Register()
    {
        SceneManager.Register("MainMenu", MainMenu);
        SceneManager.Register("Game", Game);
    }

    private static void MainMenu()
    {
        // The inactive holder comes first so ChickenPrefabs can fill Info's prefab slots; each
        // scene build replaces them with that scene's blanks, and Game does the same.
        var prefabs = Make("Prefabs", null, false);
        ChickenPrefabs(prefabs);
        var camera = Make("Main Camera");
        camera.transform.position = new Vector3(0, 0.5f, -10);
        Add<Camera>(camera);

        var canvas = Make("Canvas");
        // Field values go in name-then-value pairs that Add sets by reflection, so each name must
        // match a MenuGUI field exactly.
        Add<MenuGUI>(canvas, "gold", Label<Text>("Gold", canvas), "silver", Label<Text>("Silver", canvas),
            "chickenName", Label<Text>("ChickenName", canvas), "playerName", Add<InputField>(Make("PlayerName", canvas)),
            "LeagueIcon", Add<Image>(Make("LeagueIcon", canvas)), "playerInformation", Info);
        var lobby = Make("LobbyPage", canvas);
        var chicken3D = Make("Chicken3D");
        var list = Make("CharactersList", chicken3D);
        Add<CharacterSelection>(list, "playerInformation", Info);
        Add<MouseDragRotate>(list);
        var store = Make("StorePage", canvas);
        var leaderboard = Make("LeaderboardPage", canvas);
        Label<Text>("Title", leaderboard, "Leaderboard");
        Add<LobbyUI>(Make("LobbyUI", canvas), "LobbyPrefab", lobby, "Chicken3DPrefab", chicken3D, "StorePrefab", store,
            "LeaderboardPrefab", leaderboard, "LobbyButton", Icon("LobbyTab", canvas), "StoreButton", Icon("StoreTab", canvas),
            "LeaderboardButton", Icon("LeaderboardTab", canvas));

        var icons = Make("PickCharacter", lobby);
        // One icon per chicken, Icon0 to Icon3 for the four entries, so PickCharacter highlights
        // icon i when i equals Player.CurrentChicken.
        var pick = Add<PickCharacter>(icons, "_icons", Info.characterClass.availableChikens.Select((c, i) => Icon("Icon" + i, icons)).ToList());
        // The panel starts inactive; MatchMakingUI loads Game when it is enabled, so turning it on
        // is what starts a match.
        var matchMaking = MatchMaking(canvas);
        var container = Make("Character_Container", lobby);
        var buy = MakeButton("Buy", container);
        // The unlock title, price, coin icon and battle title are children of the Buy button,
        // while BuyButton itself sits on the container.
        Add<BuyButton>(container, "unlockButton", buy, "unlockTittle", Label<Text>("UnlockTitle", buy.gameObject, "Unlock"),
            "moneyCurrency", Label<Text>("Price", buy.gameObject), "icon", Add<Image>(Make("CoinIcon", buy.gameObject)),
            "UIMatchMaking", matchMaking, "_pickCharacter", pick, "battleTitle", Label<Text>("BattleTitle", buy.gameObject),
            "playerInformation", Info);
        Add<BuySkin>(Make("BuySkin", lobby), "playerInformation", Info,
            "_isOwnedCharacter", Info.characterClass.availableChikens.Select(c => false).ToList());
        Add<PlayerSelection>(Make("PlayerSelection", lobby));

        // The price plate and shop item live under the inactive holder, so only their clones run;
        // the item keeps the plate as its plate prefab.
        var plate = Make("PricePlate", prefabs);
        Add<Text>(plate);
        Add<ShopItem_TextPlate>(plate, "_adImage", Make("AdImage", plate));
        var item = Make("ShopItem", prefabs);
        Add<Button>(item);
        Add<ShopItem>(item, "_backImage", Add<Image>(item), "_iconImage", Add<Image>(Make("Icon", item)),
            "_topText", Label<TextMeshProUGUI>("Title", item), "_plateHolder", Make("Plates", item).transform, "_pricePlatePrefab", plate);
        Add<ShopUI>(store, "_shopItemPrefab", item, "_panel1", Panel("TopPanel", store), "_panel2", Panel("BottomPanel", store));
    }

    private static void Game()
    {
        // Game builds its own inactive holder and chicken blanks, repointing the shared Info
        // list's prefabs at this scene's objects.
        var prefabs = Make("Prefabs", null, false);
        ChickenPrefabs(prefabs);
        var bot = Make("Bot", prefabs);
        Label<TextMeshPro>("Name", bot);
        // Each car's object name is its CarsList entry, which PoolContainer matches when cloning
        // and reusing.
        var cars = WorldConst.CarsList.Select(name =>
        {
            var car = Make(name, prefabs);
            car.tag = "Car";
            // An unturned car at the origin spans corners (-1, 0, -2) and (1, 1.5, 2), so
            // CollisionRect gives x from -2 to 2 and y from -1 to 1.
            Add<BoxCollider>(car, "center", new Vector3(0, 0.75f, 0), "size", new Vector3(2, 1.5f, 4));
            return Add<CarMover>(car);
        }).ToList();

        var camera = Make("Main Camera");
        // Placed 20 units back along -x and 12 up, pitched 30 degrees down and turned 90 about y,
        // so it faces +x across the roads.
        camera.transform.position = new Vector3(-20, 12, 0);
        camera.transform.rotation = Quaternion.Euler(30, 90, 0);
        var player = Make("Player");
        Label<TextMeshPro>("Name", player, "You");
        // The pool receives each car prefab's CarMover, in CarsList order.
        Add<PoolContainer>(Make("PoolContainer"), "_carPrefabs", cars);

        var canvas = Make("Canvas");
        // The dead, game-over, league-change and settings panels all start inactive.
        var deadPanel = Make("DeadPanel", canvas, false);
        var gameOver = Make("GameOver", canvas, false);
        var changeLeague = Make("ChangeLeague", canvas, false);
        MakeButton("Ok", changeLeague);
        var settings = Make("SettingsPanel", canvas, false);
        // Index 0 is "chicken", the name Options.Avatar starts with, and index 1 is "cat".
        var options = new List<Dropdown.OptionData> { new Dropdown.OptionData { text = "chicken" }, new Dropdown.OptionData { text = "cat" } };
        var score2X = MakeButton("Score2X", gameOver);
        var money2X = MakeButton("Money2X", gameOver);
        // UiController receives every HUD label, panel and button by field name, including a
        // second matchmaking panel, which loads Game again when enabled.
        var ui = Add<UiController>(canvas, "_positionText", Label<Text>("Alive", canvas), "_aliveText", Label<Text>("Place", canvas),
            "_roadsText", Label<Text>("Roads", canvas), "_deadText", Label<Text>("DeadText", deadPanel),
            "_LogText", Label<TextMeshProUGUI>("Log", canvas), "_deadPanel", deadPanel, "_startNextButton", MakeButton("Next", gameOver),
            "ExitButton", MakeButton("Exit", gameOver), "_settingsButton", MakeButton("Settings", canvas),
            "_settingsPanel", Add<SettingsPanel>(settings, "_avatarSelect", Add<Dropdown>(Make("Avatar", settings), "options", options),
                "_closeButton", MakeButton("Close", settings), "_controlsType", Add<Toggle>(Make("Controls", settings))),
            "GameOverUI", gameOver, "FinalRank", Label<TextMeshProUGUI>("FinalRank", gameOver),
            "FinalCrossed", Label<TextMeshProUGUI>("FinalCrossed", gameOver), "FinalStanding", Label<TextMeshProUGUI>("FinalStanding", gameOver),
            "FinalScore", Label<TextMeshProUGUI>("FinalScore", gameOver), "FinalMoney", Label<TextMeshProUGUI>("FinalMoney", gameOver),
            "TotalScore", Label<TextMeshProUGUI>("TotalScore", gameOver), "PlayerName", Label<TextMeshProUGUI>("PlayerName", gameOver),
            "_changeLeague", changeLeague, "LeagueIcon", Add<Image>(Make("LeagueIcon", changeLeague)),
            "_changeLeagueMsg", Label<TextMeshProUGUI>("Message", changeLeague), "_matchMakingUI", MatchMaking(canvas),
            "Score2XButton", score2X, "Money2XButton", money2X, "_scoreBenefitText", Label<Text>("ScoreBenefit", score2X.gameObject),
            "_moneyBenefitText", Label<Text>("MoneyBenefit", money2X.gameObject));
        var debug = Make("TimeScale", canvas);
        Add<TimeScaleDebug>(debug, "TextField", Add<TextMeshProUGUI>(debug));

        // The Camera component is added here, and the player's CameraController sits on the same
        // object; the bot prefab is passed as its ChickenMoverBot, which GameController clones for
        // each bot.
        Add<GameController>(Make("GameController"), "Camera", Add<Camera>(camera), "_playerInformation", Info,
            "_player", Add<ChickenMoverPlayer>(player, "_cameraController", Add<CameraController>(camera)),
            "_botPrefab", Add<ChickenMoverBot>(bot), "_uiController", ui);
    }

    /// <summary>A blank chicken per entry of the list, with the Animator and box the scripts look for.</summary>
    private static void ChickenPrefabs(GameObject holder)
    {
        foreach (var chicken in Info.characterClass.availableChikens)
        {
            // Each blank is named after its chicken and stored back on the shared entry, replacing
            // whatever an earlier scene build set there.
            chicken.chikenPrefab = Make(chicken.charName, holder);
            Add<Animator>(chicken.chikenPrefab);
            // The box sits half a unit up; its size stays at the component's default.
            Add<BoxCollider>(chicken.chikenPrefab, "center", new Vector3(0, 0.5f, 0));
        }
    }

    private static GameObject MatchMaking(GameObject canvas)
    {
        var panel = Make("MatchMaking", canvas, false);
        Add<MatchMakingUI>(panel);
        Label<Text>("Title", panel, "Searching for players...");
        return panel;
    }

    private static ShopPanel Panel(string name, GameObject parent)
    {
        var panel = Make(name, parent);
        return Add<ShopPanel>(panel, "_scrollRect", Add<ScrollRect>(panel), "_itemsHolder", Make("Items", panel).transform);
    }

    private static ButtonColorHelper Icon(string name, GameObject parent)
    {
        var icon = Make(name, parent);
        Add<Image>(icon);
        return Add<ButtonColorHelper>(icon);
    }

    private static Button MakeButton(string name, GameObject parent) => Add<Button>(Make(name, parent));

    /// <summary>
    /// The label type must have a field named text, because Add sets it by name; the default text
    /// is an empty string.
    /// </summary>
    private static T Label<T>(string name, GameObject parent, string text = "") where T : Component, new() =>
        Add<T>(Make(name, parent), "text", text);

    private static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent?.transform, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>Adds a component and sets its fields, public or serialized, as a scene file does.</summary>
    private static T Add<T>(GameObject go, params object[] fields) where T : Component, new()
    {
        var component = go.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2)
        {
            // Pairs are read as name then value; a name with no instance field on T, including a
            // private field declared only on a base type, leaves GetField null and throws, and an
            // odd count runs past the array.
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, fields[i + 1]);
        }
        return component;
    }
}
