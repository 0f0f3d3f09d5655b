/*
 * Plays matches in the Game scene through typed commands and checks the chicken's walking, how the
 * bots react to cars, car movement and kills, the HUD, and the results screen's payouts, league
 * changes, doubling and exits. Most tests start with LoadQuietMatch, so the cars stand still and
 * only reach a chicken when a test moves one there, by hand or with HitByCar. Each test starts
 * with 100 silver, 5 gold, zero score and league 0 unless it sets its own values, and the expected
 * payouts below are counted from those. After a death the tests wait 8 seconds before reading the
 * results.
 */
using System.Linq;
using ChickenRoad.Const;
using UnityEngine;
using Xunit;

public class MatchTests : GameTest
{
    /// <summary>
    /// Looked up again on each use, so after a scene reload it returns the new Player object.
    /// </summary>
    private static ChickenMover PlayerChicken => GameObject.Find("Player").GetComponent<ChickenMover>();
    /// <summary>
    /// Only bots whose objects are active in the hierarchy count, and they keep the order of
    /// GameObject.all, so an index such as 8 depends on that order.
    /// </summary>
    private static ChickenMoverBot[] Bots => GameObject.all.Select(g => g.GetComponent<ChickenMoverBot>()).Where(b => b && b.gameObject.activeInHierarchy).ToArray();

    [Fact]
    public void HoldingWalksTheLegAndReleasingWalksBackToItsStart()
    {
        LoadQuietMatch();
        var chicken = PlayerChicken;
        // Half a second of holding carries the chicken past x = -10. Releasing then walks it back
        // to -11.4 and leaves its Direction at Zero.
        Do("hold", "wait 0.5");
        Assert.True(chicken.transform.position.x > -10);
        Do("release", "wait 0.7");
        Assert.Equal((-11.4f, Direction.Zero), (chicken.transform.position.x, chicken.Direction));
        var camera = GameController.Instance.Camera.transform;
        var start = camera.forward;
        // A 3-second hold carries the chicken across to positive x, flips the sign of the camera's
        // forward x, and raises Score into [2, 2.5]. A second hold turns it to face -x and adds
        // about one more.
        Do("hold", "wait 3", "release");
        Assert.True(chicken.transform.position.x > 0);
        Assert.Equal(-start.x, camera.forward.x, 3);
        Assert.InRange(chicken.Score, 2f, 2.5f);
        Do("hold", "wait 3", "release");
        Assert.Equal(-1, chicken.transform.forward.x, 3);
        Assert.InRange(chicken.Score, 3f, 3.5f);
    }

    [Fact]
    public void BotsGoBackFromACarAheadAndForwardOnAClearRoad()
    {
        LoadQuietMatch();
        var bot = Bots[8];
        var car = GameController.Instance.Cars[0];
        // The car stands at x = -9.7 on the bot's own z, between the bot's start at -11.4 and the
        // road. Within 0.7 s the bot turns Negative and is back at its start.
        car.transform.position = new Vector3(-9.7f, 0, bot.transform.position.z);
        Do("wait 0.7");
        Assert.Equal((Direction.Negative, -11.4f), (bot.Direction, bot.transform.position.x));
        // Moving the car 10 along z clears the road, so the bot heads Positive, and after 4 s its
        // score is above 2.
        car.transform.position += new Vector3(0, 0, 10);
        Do("wait 0.7");
        Assert.Equal(Direction.Positive, bot.Direction);
        Do("wait 4");
        Assert.True(bot.Score > 2);
    }

    [Fact]
    public void CarsDriveTheRoadsAndKillTheChickensTheyHit()
    {
        // The match loads without LoadQuietMatch, so the cars move at the configured speed.
        Do("load Game", "wait 0.1");
        var cars = GameController.Instance.Cars.ToList();
        var start = cars.Select(c => c.transform.position.z).ToList();
        Do("wait 0.5");
        // After half a second every car still has its lane x, and each has moved along z in the
        // direction of its Speed's sign.
        Assert.Equal(new[] { 8.3f, 2.6f, -8.3f, -2.6f }, cars.Select(c => c.transform.position.x));
        Assert.All(cars.Zip(start), p => Assert.True((p.First.transform.position.z - p.Second) * p.First.Speed > 0));
        var bot = Bots[8];
        // With dz = 2.4 the car lands on the bot's other side rather than the default -2.4. The
        // bot's name stays in the log until LogShowTime has passed.
        HitByCar(bot, 2.4f);
        Assert.False(bot.Alive);
        Assert.Contains(bot.Name, Text("Log"));
        Do($"wait {Settings.Instance.LogShowTime}");
        Assert.DoesNotContain(bot.Name, Text("Log"));
    }

    [Fact]
    public void HudFollowsAliveChickensPlaceAndRoads()
    {
        LoadQuietMatch();
        Assert.Equal(("Alive: 10/10", "Place: 1", "Roads crossed: 0"), (Text("Alive"), Text("Place"), Text("Roads")));
        // After one bot dies, Alive reads 9/10 and the player's Place reads 9.
        HitByCar(Bots[8], 2.4f);
        Do("wait 1");
        Assert.Equal(("Alive: 9/10", "Place: 9"), (Text("Alive"), Text("Place")));
        // Holding for 1.8 s is enough to count one crossed road.
        Do("hold", "wait 1.8", "release");
        Assert.Equal("Roads crossed: 1", Text("Roads"));
    }

    [Fact]
    public void DeathSlowsTimeThenShowsResultsPaysAndPromotes()
    {
        // From 250 score, a 10th-place death pays 90 score (to 340) and 18 silver (100 to 118),
        // and the total moves the player up to league 1.
        Player.Instance.Score = 250;
        LoadQuietMatch();
        Assert.Equal("1", Text("TimeScale"));
        HitByCar(PlayerChicken);
        Do("wait 1");
        Assert.Equal("WASTED!", Text("DeadText"));
        // The TimeScale text falls below 0.9 once the chicken is dead.
        Assert.True(float.Parse(Text("TimeScale")) < 0.9f);
        var log = Logged("wait 8");
        var screen = Program.Run("show");
        foreach (var line in new[] { "FinalRank: RANK #10", "FinalCrossed: CROSSED 0 roads", "FinalStanding: #10/ 10", "FinalMoney: MONEY: 18", "TotalScore: TOTAL SCORE: 340" })
        {
            Assert.Contains("Canvas/GameOver/" + line, screen);
        }
        Assert.Equal((340, 118, 1), (Player.Instance.Score, Player.Instance.Silver, Player.Instance.League));
        Assert.Contains("MatchEnd place=10", log);
        Assert.Contains("LeagueChange league=1, name=Silver, change=1", log);
        Assert.Contains("Silver", Text("Message"));
        // The league-change message hides Next until Ok closes it.
        Assert.Null(GameObject.Find("Next"));
        Do("click Ok");
        Assert.Null(GameObject.Find("ChangeLeague"));
        Assert.NotNull(GameObject.Find("Next"));
    }

    [Fact]
    public void ALosingMatchInAHigherLeagueDemotes()
    {
        // From league 1 with 300 score, a 10th-place loss takes away 28 score (to 272) and moves
        // the player down to league 0.
        Player.Instance.League = 1;
        Player.Instance.Score = 300;
        LoadQuietMatch();
        HitByCar(PlayerChicken);
        var log = Logged("wait 8", "click Ok");
        Assert.Equal((272, 0), (Player.Instance.Score, Player.Instance.League));
        Assert.Contains("LeagueChange league=0, name=Bronze, change=-1", log);
    }

    [Fact]
    public void DoublingPlaysTheVideoAndPaysTheMatchAgainOnceItIsWatched()
    {
        LoadQuietMatch();
        HitByCar(PlayerChicken);
        Do("wait 8");
        // The first payout is 90 score and 18 silver. Clicking Money2X only shows the video. The
        // watch command then pays the same again, giving 180 and 136, and removes both doubling
        // buttons.
        Assert.Equal((90, 118), (Player.Instance.Score, Player.Instance.Silver));
        Assert.Contains("rewarded video shown", Logged("click Money2X"));
        Assert.Equal((90, 118), (Player.Instance.Score, Player.Instance.Silver));
        Do("watch");
        Assert.Equal((180, 136), (Player.Instance.Score, Player.Instance.Silver));
        Assert.Null(GameObject.Find("Score2X"));
        Assert.Null(GameObject.Find("Money2X"));
    }

    [Fact]
    public void NextMatchExitAndLobbyLeaveTheResults()
    {
        LoadQuietMatch();
        var played = Player.Instance.MatchesPlayed;
        HitByCar(PlayerChicken);
        // Next starts a new match, logs the raised match count and refills the HUD. Exit returns
        // to the menu. OnLobby sent during a match also returns to the menu and leaves every car
        // inactive.
        Assert.Contains($"MatchStart match={played + 1}", Logged("wait 8", "click Next", "wait 0.1"));
        Assert.Equal(played + 1, Player.Instance.MatchesPlayed);
        Assert.Equal("Alive: 10/10", Text("Alive"));
        HitByCar(PlayerChicken);
        Do("wait 8", "click Exit");
        Assert.NotNull(GameObject.Find("CharactersList"));
        LoadQuietMatch();
        var cars = GameController.Instance.Cars.ToList();
        Do("send Canvas OnLobby");
        Assert.NotNull(GameObject.Find("CharactersList"));
        Assert.All(cars, c => Assert.False(c.gameObject.activeSelf));
    }

    [Fact]
    public void SettingsPauseTheMatchAndChangeTheAvatarAndControls()
    {
        Options.Instance.TwoButtonsControlls = false;
        LoadQuietMatch();
        // Opening Settings pauses the match, so the bot's x stays the same through the next half
        // second.
        Do("wait 1", "click Settings");
        var x = Bots[8].transform.position.x;
        Do("wait 0.5");
        Assert.Equal((true, x), (GameController.Instance.Pause, Bots[8].transform.position.x));
        // With Controls toggled off, TwoButtonsControlls ends up true. Closing Settings unpauses
        // the match and the bot moves again.
        Do("select Avatar 1", "toggle Controls off", "click Close", "wait 0.1");
        Assert.True(Options.Instance.TwoButtonsControlls);
        Assert.NotEqual(x, Bots[8].transform.position.x);
        HitByCar(PlayerChicken);
        // With avatar 1 selected, the death message is different.
        Assert.Equal("Вы убили бедную кошечку!", Text("DeadText"));
        // The base class resets Player but not Options, so the avatar is set back to chicken for
        // later tests.
        Options.Instance.UpdateAvatar("chicken");
    }

    [Fact]
    public void TheTypedNameIsSavedAndShownOnTheResults()
    {
        // UpdatePlayerName stores the typed name in Player.Name, and the results screen shows it
        // later.
        Do("load MainMenu", "type PlayerName Bob", "send Canvas UpdatePlayerName");
        Assert.Equal("Bob", Player.Instance.Name);
        LoadQuietMatch();
        HitByCar(PlayerChicken);
        Do("wait 8");
        Assert.Equal("Bob", Text("PlayerName"));
    }
}
