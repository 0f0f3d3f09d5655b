/*
 * Builds and runs the character carousel. On Start it instantiates one model per catalogue entry
 * as children of this object and shows only the model at the current index. ToggleLeft,
 * ToggleRigth and Toggle move that index and keep exactly one model active. They also refresh
 * BuyButton and, when the shown character is owned, make it the player's current chicken before
 * PickCharacter redraws its icons. BuyButton and MenuGUI read the selection through GetIndex, so
 * index is the state shared across the menu.
 */
using UnityEngine;

public class CharacterSelection : MonoBehaviour
{
    GameObject[] characterList;
    public PlayerInformation playerInformation;

    BuyButton buyButton;
    MenuGUI gUI;
    int index;

    PickCharacter _pickCharacter;

    void Start()
    {
        // Restores normal time flow when the menu loads.
        Time.timeScale = 1f;

        characterList = new GameObject[playerInformation.characterClass.availableChikens.Count];

        GameObject container = GameObject.Find("Character_Container");

        _pickCharacter = GameObject.Find("PickCharacter").GetComponent<PickCharacter>();

        buyButton = container.GetComponent(typeof(BuyButton)) as BuyButton;
        GameObject canvas = GameObject.Find("Canvas");
        gUI = canvas.GetComponent(typeof(MenuGUI)) as MenuGUI;

        // Each entry's charID is set to its position, so charID and carousel index coincide.
        for (int i = 0; i < playerInformation.characterClass.availableChikens.Count; i++)
        {
            var character = Instantiate(playerInformation.characterClass.availableChikens[i].chikenPrefab, this.transform.position, this.transform.rotation);
            character.transform.parent = gameObject.transform;
            character.transform.localScale = Vector3.one;
            playerInformation.characterClass.availableChikens[i].charID = i;
        }

        // Child i is taken as model i, so this object must have no children before the spawned
        // models.
        for (int i = 0; i < characterList.Length; i++)
        {
            characterList[i] = transform.GetChild(i).gameObject;
        }

        foreach (GameObject go in characterList)
            go.SetActive(false);

        // Shows the model at the current index, which is 0 when the scene starts.
        if (characterList[index])
            characterList[index].SetActive(true);

        buyButton.CheckButtonState(index);
    }

    /// <summary>
    /// Steps back with wraparound. With 5 models, index 0 goes to 4.
    /// </summary>
    public void ToggleLeft()
    {
        characterList[index].SetActive(false);
        index--;

        if (index < 0)
        {
            index = characterList.Length - 1;
        }

        characterList[index].SetActive(true);

        buyButton.CheckButtonState(index);
        // Only owned characters become the current chicken; browsing past an unowned one keeps the
        // previous choice.
        if(Player.Instance.OwnedSkins.Contains(playerInformation.characterClass.availableChikens[index].charID))
            Player.Instance.CurrentChicken = playerInformation.characterClass.availableChikens[index].charID;

        _pickCharacter.UpdateIconsState();
    }

    /// <summary>
    /// Steps forward with wraparound. With 5 models, index 4 goes to 0.
    /// </summary>
    public void ToggleRigth()
    {
        characterList[index].SetActive(false);
        index++;

        if (index == characterList.Length)
        {
            index = 0;
        }

        characterList[index].SetActive(true);
        buyButton.CheckButtonState(index);

        if (Player.Instance.OwnedSkins.Contains(playerInformation.characterClass.availableChikens[index].charID))
            Player.Instance.CurrentChicken = playerInformation.characterClass.availableChikens[index].charID;

        _pickCharacter.UpdateIconsState();
    }

    /// <summary>
    /// n is not range-checked: it must be from 0 to the model count minus one, or the catalogue
    /// lookups fail.
    /// </summary>
    public void Toggle(int n)
    {
        for (int i = 0; i < characterList.Length; i++)
        {
            characterList[i].SetActive(n == i);
        }
        index = n;
        buyButton.CheckButtonState(index);

        if (Player.Instance.OwnedSkins.Contains(playerInformation.characterClass.availableChikens[index].charID))
            Player.Instance.CurrentChicken = playerInformation.characterClass.availableChikens[index].charID;

        _pickCharacter.UpdateIconsState();
    }

    public int GetIndex()
    {
        return index;
    }
}
