/*
 * Runs the in-match HUD and the end-of-match sequence. Each fixed step refreshes the counters and
 * the recent log lines. AnimateDeath shows the dead panel, starts a slow-motion ramp of
 * Time.timeScale in FixedUpdate, and two game seconds later starts the GameOver coroutine.
 * GameOver hides the HUD, computes and counts up score and money, credits them to the player, may
 * change the league, and waits for the league popup to be dismissed. Only then does it reveal the
 * next-match and exit buttons. The 2X buttons pay the score and money again after a rewarded
 * video.
 */
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UiController : MonoBehaviour
{    
    [SerializeField] private Text _positionText;
    [SerializeField] private Text _aliveText;
    [SerializeField] private Text _roadsText;
    [SerializeField] private Text _deadText;
    [SerializeField] private TMPro.TextMeshProUGUI _LogText;
    [SerializeField] private GameObject _deadPanel;
    [SerializeField] private Button _startNextButton;
    [SerializeField] private Button ExitButton;
    [SerializeField] private Button _settingsButton;
    [SerializeField] private SettingsPanel _settingsPanel;

    [SerializeField] private GameObject GameOverUI;
    [SerializeField] private TMPro.TextMeshProUGUI FinalRank;
    [SerializeField] private TMPro.TextMeshProUGUI FinalCrossed;
    [SerializeField] private TMPro.TextMeshProUGUI FinalStanding;
    [SerializeField] private TMPro.TextMeshProUGUI FinalScore;
    [SerializeField] private TMPro.TextMeshProUGUI FinalMoney;
    [SerializeField] private TMPro.TextMeshProUGUI TotalScore;
    [SerializeField] private GameObject _changeLeague;
    [SerializeField] private Image LeagueIcon;
    [SerializeField] private TMPro.TextMeshProUGUI _changeLeagueMsg;

    [SerializeField] private GameObject _matchMakingUI;
    [SerializeField] private TMPro.TextMeshProUGUI PlayerName;


    [SerializeField] private Button Score2XButton;
    [SerializeField] private Button Money2XButton;
    [SerializeField] private Text _scoreBenefitText;
    [SerializeField] private Text _moneyBenefitText;
    private int _scoreBenefit;
    private int _moneyBenefit;
    /// <summary>
    /// Holds the scaled seconds since this controller started; it is sent as the match duration in
    /// the match-end event.
    /// </summary>
    private float Timer;

    /// <summary>
    /// Set by AnimateDeath; while it is true, each fixed step lowers the time scale.
    /// </summary>
    private bool _countDead;
    private bool _showNewLeagueWaitFlag;
    /// <summary>
    /// Holds log lines paired with the fixed time they were added; FixedUpdate shows only those
    /// younger than LogShowTime.
    /// </summary>
    private List<KeyValuePair<float, string>> _log = new List<KeyValuePair<float, string>>();
    private float _timeScale = 1f;

    public void UpdateRoadsCounter()
    {
        _positionText.text = string.Format("Alive: {0}/{1}",GameController.Instance.GetAliveChickens(), GameController.Instance.GetTotalChickens());
        _aliveText.text = string.Format("Place: {0}", GameController.Instance.GetPlayerPos());
        _roadsText.text = "Roads crossed: " + GameController.Instance.GetPlayerRoadsCrossed();
    }

    public void AddToLog(string str)
    {
        _log.Add(new KeyValuePair<float, string>(Time.fixedTime, str));
    }

    public void Hide() {
        Time.timeScale = 1f;
        _deadPanel.SetActive(false);
    }

    public void Finished(int value)
    {
        _startNextButton.gameObject.SetActive(true);
    }

    public void AnimateDeath()
    {
        _deadPanel.SetActive(true);
        _countDead = true;
        // WaitForSeconds uses scaled time, so the two seconds stretch in real time as the
        // slow-motion ramp proceeds.
        StartCoroutine(GameOver(2));
    }

    private IEnumerator GameOver(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        GameOverUI.SetActive(true);
        _deadPanel.SetActive(false);
        _positionText.gameObject.SetActive(false);
        _aliveText.gameObject.SetActive(false);
        _roadsText.gameObject.SetActive(false);
        _LogText.gameObject.SetActive(false);
        _startNextButton.gameObject.SetActive(false);
        ExitButton.gameObject.SetActive(false);
        
        League league = Settings.Instance.LeagueInfo[Player.Instance.League];
        // Place is one more than the number of chickens still alive; for example, 9 alive gives
        // place 10.
        int place = GameController.Instance.GetAliveChickens() + 1;
        int roads = GameController.Instance.GetPlayerRoadsCrossed();
        // Grows 10% per road and is capped at 2.6 from 11 roads on, since 1.1^10 is about 2.59 and
        // 1.1^11 about 2.85.
        float mod = Mathf.Min(Mathf.Pow(1.1f, roads), 2.6f);
        // Example: 5 roads, place 10, KValue 1 and SValue 0 give 1.61 * 90 = 144.9, truncated to
        // 144. A large SValue can make the result negative.
        int score = (int)(mod * (100 - place) * league.KValue - league.SValue);
        int totalScore = Player.Instance.Score;
        // Example: place 10 and 5 roads give 18 + 50 = 68 silver; the result is capped at 150.
        int money = (int)System.Math.Min((100 - place) * 0.2f + roads * 10, 150);
        if (money == 0)
        {
            Money2XButton.gameObject.SetActive(false);
        }
        _moneyBenefitText.text = "X2";
        _moneyBenefit = money;
        // The 2X bonus uses the score's magnitude, so a negative score still offers a positive
        // bonus.
        _scoreBenefitText.text = "+" + Mathf.Abs(score);
        _scoreBenefit = Mathf.Abs(score);

        FinalRank.text = "<color=#A2A2A2>RANK <color=#FFFFFF><b>#" + place + "</b>";
        FinalCrossed.text = "<color=#A2A2A2>CROSSED <color=#FFFFFF><b>" + GameController.Instance.GetPlayerRoadsCrossed() + "</b><color=#A2A2A2> roads";
        FinalStanding.text = "<color=#FBD10E><b>#" + place + "<color=#828282>/ " + GameController.Instance.GetTotalChickens();
        FinalScore.text = "<color=#A2A2A2>SCORE: <color=#FFFFFF><b>" + score + "</b><color=#A2A2A2>";
        TotalScore.text = "<color=#A2A2A2>TOTAL SCORE: <color=#FFFFFF><b>" + totalScore + "</b><color=#A2A2A2>";
        PlayerName.text = Player.Instance.Name;
        FinalMoney.text = "<color=#A2A2A2>MONEY: <color=#FFFFFF><b>" + money + "</b><color=#A2A2A2>";

        // Waits use real time here because the time scale may be near zero after the slow-motion
        // ramp.
        yield return new WaitForSecondsRealtime(0.5f);
        // About fifty frames pulse the score label up to 1.1 times its size and back, following
        // half a sine wave.
        for (float t = 0; t < 1; t += 0.02f)
        {
            FinalScore.transform.localScale = Vector3.one * (1 + 0.1f * Mathf.Sin(t * Mathf.PI));
            yield return new WaitForEndOfFrame();
        }

        // Moves the score into the total in steps of 0.05. Float accumulation may not land exactly
        // on 1, so the lines after the loop write the exact end values.
        for (float t = 0; t <= 1; t += 0.05f)
        {
            int plus = (int)(score * t);
            FinalScore.text = "<color=#A2A2A2>SCORE: <color=#FFFFFF><b>" + (score - plus) + "</b><color=#A2A2A2>";
            TotalScore.text = "<color=#A2A2A2>TOTAL SCORE: <color=#FFFFFF><b>" + (totalScore + plus) + "</b><color=#A2A2A2>";
            yield return new WaitForSecondsRealtime(0.05f);
        }
        FinalScore.text = "<color=#A2A2A2>SCORE: <color=#FFFFFF><b>" + 0 + "</b><color=#A2A2A2>";
        TotalScore.text = "<color=#A2A2A2>TOTAL SCORE: <color=#FFFFFF><b>" + (totalScore + score) + "</b><color=#A2A2A2>";

        Player.Instance.Score += score;
        Player.Instance.Silver += money;
        Analytics.Soft_currency("CoinsGainMatch", money);
        Analytics.MatchEnd(place, (int)Timer, roads);
        // Thresholds come from the league the match was played in. Promotion stops at the last
        // configured league, and demotion stops at league 0.
        if (Player.Instance.Score >= league.ScoreToUpLeague)
        {
            if (Player.Instance.League < Settings.Instance.LeagueInfo.Count - 1)
            {
                Player.Instance.League++;
                Analytics.LeagueChange(Player.Instance.League, Settings.Instance.LeagueInfo[Player.Instance.League].Name, 1);
                // Yielding the nested coroutine keeps the next and exit buttons hidden until the
                // popup is dismissed.
                yield return ShowNewLeague();
            }
        }
        else if (Player.Instance.Score < league.ScoreToDownLeague && Player.Instance.League > 0)
        {
            Player.Instance.League--;
            Analytics.LeagueChange(Player.Instance.League, Settings.Instance.LeagueInfo[Player.Instance.League].Name, -1);
            yield return ShowNewLeague();
        }
        _startNextButton.gameObject.SetActive(true);
        ExitButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Fills the league popup for the player's current league and suspends until its button sets
    /// the wait flag.
    /// </summary>
    private IEnumerator ShowNewLeague()
    {
        League league = Settings.Instance.LeagueInfo[Player.Instance.League];
        _changeLeagueMsg.text = "<color=#FFFFFF>You were promoted <color=#FFFFFF><b>" + league.Name + "</b><color=#FFFFFF> league.";
        _changeLeague.SetActive(true);
        LeagueIcon.sprite = Settings.Instance.LeagueInfo[Player.Instance.League].Icon;
        var button = _changeLeague.GetComponentInChildren<Button>();
        button.onClick.AddListener(() => { _changeLeague.SetActive(false); _showNewLeagueWaitFlag = true; });
        _showNewLeagueWaitFlag = false;
        yield return new WaitWhile(() => !_showNewLeagueWaitFlag);
    }
    private void Update() {
        Timer += Time.deltaTime;
        // Hides both 2X buttons whenever no rewarded video is loaded.
        if (!AdModule.Instance.IsRewardedLoaded()) {
            Score2XButton.gameObject.SetActive(false);
            Money2XButton.gameObject.SetActive(false);
        }
    }

    private void FixedUpdate()
    {
        UpdateRoadsCounter();
        // Joins, one per line, the entries added less than LogShowTime seconds ago; expired
        // entries stay in the list but are skipped.
        string log = _log.Aggregate(string.Empty, (s, p) => s +
        (Time.fixedTime < p.Key + Settings.Instance.LogShowTime ? string.Format("{0}\n", p.Value) : string.Empty));

        _LogText.text = log;
        if (!_countDead) return;
        Time.timeScale -= 0.009f; // смерть растягивается на 2 секунды
        // Starting from 1 and falling 0.009 per step, the 0.01 floor is reached after about 110
        // fixed steps, and then the ramp stops.
        if (Time.timeScale <= 0.01f)
            _countDead = false;
    }

    private void Start () {
        AdModule.Instance.RequestInterstitial();
        AdModule.Instance.RequestRewardBasedVideo();
        Money2XButton.onClick.AddListener(ShowADsPressed);
        Score2XButton.onClick.AddListener(ShowADsPressed);
        _deadPanel.SetActive(false);
        SetDeadText(string.Empty);
        // SetDeadText ignores its argument and reads the avatar from Options, so it can serve
        // directly as the avatar-changed listener.
        Options.Instance.AvatarChanged.AddListener(SetDeadText);
        _settingsButton.gameObject.SetActive(true);

        _startNextButton.onClick.AddListener(OnStartClick);
        _settingsButton.onClick.AddListener(ShowSettings);
        ExitButton.onClick.AddListener(OnExitClick);
        // Counted once per controller start; OnStartClick reports the next match as this count
        // plus one.
        Player.Instance.MatchesPlayed++;
    }

    private void ShowADsPressed() {
        // The callback adds the score magnitude and the match silver a second time. Both buttons
        // share this handler and both hide after one press.
        AdModule.Instance.ShowRewardBasedVideo(() => {
            Player.Instance.Score += _scoreBenefit;
            Player.Instance.Silver += _moneyBenefit;
        });
        Score2XButton.gameObject.SetActive(false);
        Money2XButton.gameObject.SetActive(false);
    }

    private void SetDeadText(string text = "") {   
        switch (Options.Instance.Avatar) {
            case "cat":     _deadText.text = "Вы убили бедную кошечку!"; break;
            case "chicken": _deadText.text = "WASTED!"; break;
           
        }
    }

    private void ShowSettings() {
        _settingsPanel.Show();
    }

    private void OnStartClick() {
        if (Player.Instance.FirstMatchEnded == 1)
        {
            Player.Instance.FirstMatchEnded = 0;
            Analytics.FirstMatchEnded();
        }
        if (Settings.Instance.FirstSession == 1) 
            Analytics.GotoRestart();

        Analytics.MatchStart(Player.Instance.MatchesPlayed + 1, Player.Instance.League, Settings.Instance.LeagueInfo[Player.Instance.League].Name, "score_menu");

        // Starts the next match in place: it ends slow motion, restores speed and hands over to
        // the matchmaking UI without reloading the scene.
        _countDead = false;
        Time.timeScale = 1f;
        GameOverUI.SetActive(false);

        _matchMakingUI.SetActive(true);
    }

    private void OnExitClick() {
        SceneManager.LoadScene("MainMenu");
    }

    private void OnDestroy() {
        _startNextButton.onClick.RemoveListener(OnStartClick);
    }

    public void OnLobby() {
        if (Player.Instance.FirstMatchEnded == 1)
        {
            Player.Instance.FirstMatchEnded = 0;
            Analytics.FirstMatchEnded();
        }
        if (Settings.Instance.FirstSession == 1) 
                Analytics.GotoLobby();

        // Pooled cars are released before the scene switches to the main menu.
        PoolContainer.Instance.ReleaseAllCars();
        SceneManager.UnloadSceneAsync(SceneManager.GetActiveScene());
        SceneManager.LoadScene("MainMenu");
    }
    
    public void OnRestart()
    {
    }
}
