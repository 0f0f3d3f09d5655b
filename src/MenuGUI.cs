/*
 * Main menu view. On Start it requests an interstitial and a rewarded video, finds the carousel,
 * fills the name field and handles first-launch bookkeeping. Each physics step then refreshes the
 * character name, currency totals and league icon from the shared singletons. UpdatePlayerName
 * copies the field back to Player.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class MenuGUI : MonoBehaviour
{
    public Text gold;
    public Text silver;

    public Text chickenName;
    public InputField playerName;

    [SerializeField] Image LeagueIcon;

    public PlayerInformation playerInformation;
    CharacterSelection selectedCharacter;

    void Start()
    {
        AdModule.Instance.RequestInterstitial();
        AdModule.Instance.RequestRewardBasedVideo();
        
        GameObject container = GameObject.Find("CharactersList");
        selectedCharacter = container.GetComponent(typeof(CharacterSelection)) as CharacterSelection;

        playerName.text = Player.Instance.Name;

        // FirstLoad 1 marks the first launch, which is cleared and reported once; later launches
        // set FirstSession to 0.
        if (Player.Instance.FirstLoad == 1)
        {
            Player.Instance.FirstLoad = 0;

            Analytics.FirstTimeLoaded();
        }
        else {
            Settings.Instance.FirstSession = 0;
        }
    }

    void FixedUpdate()
    {
        chickenName.text = playerInformation.characterClass.availableChikens[selectedCharacter.GetIndex()].charName;
        gold.text = Player.Instance.Gold.ToString();
        silver.text = Player.Instance.Silver.ToString();

        LeagueIcon.sprite = Settings.Instance.LeagueInfo[Player.Instance.League].Icon;
    }

    public void UpdatePlayerName()
    {
        Player.Instance.Name = playerName.text;
    }
}
