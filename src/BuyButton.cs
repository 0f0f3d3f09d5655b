/*
 * Drives the unlock/battle button on the character selection screen, switching it between
 * coming-soon, for-sale and purchased layouts. CharacterSelection calls CheckButtonState whenever
 * the visible character changes. That method picks a state, and SetButtonState rewires the click
 * handler and shows or hides the price, icon and title widgets to match. Buying deducts silver
 * from Player.Instance, records the skin as owned and jumps straight to the purchased layout.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;

public class BuyButton : MonoBehaviour
{
    public enum ButtonState
    {
        availableForPurchase,
        purchased,
        start,
        comingSoon
    }
    public ButtonState buttonState;

    public Button unlockButton;
    public Text unlockTittle;
    public Text moneyCurrency;
    public Image icon;
    [SerializeField] GameObject UIMatchMaking;
    [SerializeField] PickCharacter _pickCharacter;
    public Text battleTitle;
    CharacterSelection selectedCharacter;
    public PlayerInformation playerInformation;

    void Awake()
    {
        // Awake throws if no object named CharactersList exists, and SetButtonState below fails if
        // that object has no CharacterSelection.
        GameObject container = GameObject.Find("CharactersList");
        selectedCharacter = container.GetComponent(typeof(CharacterSelection)) as CharacterSelection;

        // Before the carousel's Start runs, its index is still 0, so this first refresh shows the
        // price of entry 0.
        buttonState = ButtonState.availableForPurchase;
        SetButtonState();
    }

    /// <summary>
    /// Availability is checked at the carousel's current index, while ownership is checked with the
    /// index argument. CharacterSelection always passes its own current index.
    /// </summary>
    public void CheckButtonState(int index)
    {
        // Unavailability wins over ownership, so an owned but disabled character still shows
        // Coming soon.
        if (!playerInformation.characterClass.availableChikens[selectedCharacter.GetIndex()].available)
        {
            buttonState = ButtonState.comingSoon;
        }
        else if (Player.Instance.OwnedSkins.Contains(index))
        {
            buttonState = ButtonState.purchased;
        }
        else
        {
            buttonState = ButtonState.availableForPurchase;
        }
        SetButtonState();
    }

    /// <summary>
    /// Each branch clears the button's listeners before adding its own, so repeated calls never
    /// stack handlers. The coming-soon branch leaves the button with no handler, and the start
    /// state has no case, so it changes nothing.
    /// </summary>
    void SetButtonState()
    {
        switch (buttonState)
        {
            case (ButtonState.comingSoon):
                unlockTittle.gameObject.SetActive(false);
                moneyCurrency.gameObject.SetActive(false);
                icon.gameObject.SetActive(false);
                battleTitle.gameObject.SetActive(true);
                battleTitle.text = "Coming soon";

                unlockButton.onClick.RemoveAllListeners();
                break;
            case (ButtonState.availableForPurchase):
                unlockTittle.gameObject.SetActive(true);
                moneyCurrency.gameObject.SetActive(true);
                icon.gameObject.SetActive(true);

                moneyCurrency.text = playerInformation.characterClass.availableChikens[selectedCharacter.GetIndex()].price.ToString();
                battleTitle.gameObject.SetActive(false);

                unlockButton.onClick.RemoveAllListeners();
                unlockButton.onClick.AddListener(() => BuyCharacter());
                break;

            case (ButtonState.purchased):
                unlockTittle.gameObject.SetActive(false);
                moneyCurrency.gameObject.SetActive(false);
                icon.gameObject.SetActive(false);
                battleTitle.gameObject.SetActive(true);
                battleTitle.text = "Battle";

                unlockButton.onClick.RemoveAllListeners();
                unlockButton.onClick.AddListener(() => OpenScene());

                // Merely browsing to an owned character saves its prefab name under CharacterName
                // in PlayerPrefs.
                PlayerPrefs.SetString("CharacterName", playerInformation.characterClass.availableChikens[selectedCharacter.GetIndex()].chikenPrefab.name);
                break;
        }
    }

    void OpenScene()
    {
        UIMatchMaking.SetActive(true);
    }

    /// <summary>
    /// If silver is short, the click does nothing. For example, price 300 with 250 silver returns
    /// unchanged, while 300 with 300 proceeds and leaves 0.
    /// </summary>
    void BuyCharacter()
    {
        int price = playerInformation.characterClass.availableChikens[selectedCharacter.GetIndex()].price;
        if (price > Player.Instance.Silver)
        {
            return;
        }
        Player.Instance.Silver -= price;
        // The owned list is extended and then assigned back, so Player's OwnedSkins setter
        // receives the updated list.
        var ownedSkins = Player.Instance.OwnedSkins;
        ownedSkins.Add(selectedCharacter.GetIndex());
        Player.Instance.OwnedSkins = ownedSkins;
        // Switching here swaps the click handler to the match-making opener and saves the
        // character name.
        buttonState = ButtonState.purchased;
        SetButtonState();

        Player.Instance.CurrentChicken = selectedCharacter.GetIndex();
        _pickCharacter.UpdateIconsState();

        // The spend is reported as a negative amount together with the character's name.
        Analytics.Soft_currency("CoinsSpentSkin", -1 * playerInformation.characterClass.availableChikens[selectedCharacter.GetIndex()].price, playerInformation.characterClass.availableChikens[selectedCharacter.GetIndex()].charName);
    }
}
