/*
 * Lets the player buy a chicken skin by its index in the menu's availableChikens list: the price
 * is taken from Player.Instance.Silver and the skin's charID is added to OwnedSkins. Every physics
 * step, isOwnedCharacter matches the owned IDs against that list and sets the matching
 * _isOwnedCharacter flags. _isOwnedCharacter runs parallel to availableChikens and needs at least
 * as many entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuySkin : MonoBehaviour
{
    public PlayerInformation playerInformation;
    CharacterSelection selectedCharacter;

    public List<bool> _isOwnedCharacter;

    void Start()
    {
        GameObject go = GameObject.Find("CharactersList");
        selectedCharacter = (CharacterSelection)go.GetComponent(typeof(CharacterSelection));
    }

    public void UnlockCharacter(int index)
    {
        for (int i = 0; i < playerInformation.characterClass.availableChikens.Count; i++)
        {

            // Only the iteration where i equals index acts, so an out-of-range index buys nothing,
            // and an already-owned skin is never charged again.
            if (index == i && !_isOwnedCharacter[i])
            {
                // Equal money is enough: with 100 silver, a 100 price leaves 0.
                if (Player.Instance.Silver >= playerInformation.characterClass.availableChikens[i].price)
                {
                    PayMoney(index);
                    // The ownership flag is set only on the next isOwnedCharacter pass.
                    Player.Instance.OwnedSkins.Add(playerInformation.characterClass.availableChikens[index].charID);
                }
                else
                {
                    Debug.Log("not enough money");
                }


            }
        }
    }

    void PayMoney(int characterClassIndex)
    {
        Player.Instance.Silver -= playerInformation.characterClass.availableChikens[characterClassIndex].price;
        
    }

    void FixedUpdate()
    {
        isOwnedCharacter();
    }

    public void isOwnedCharacter()
    {
        List<Chicken> charactersInMenuList = playerInformation.characterClass.availableChikens;
        List<int> ownedSkinList = Player.Instance.OwnedSkins;
        for (int i = 0; i < ownedSkinList.Count; i++)
        {
            for (int j = 0; j < charactersInMenuList.Count; j++)
            {
                if (charactersInMenuList[j].charID==ownedSkinList[i])
                {
                    // Flags are only ever set to true here, never cleared.
                    _isOwnedCharacter[j] = true;
                }
                else
                {
                    continue;
                }
            }
        }
    }
}
