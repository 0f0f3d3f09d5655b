using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The chickens on offer, shared by the menu and the match. The start gives each its prefab.
/// </summary>
public class PlayerInformation
{
    public CharacterClass characterClass = new CharacterClass();
}

public class CharacterClass
{
    public List<Chicken> availableChikens = new List<Chicken>
    {
        new Chicken {charID = 0, charName = "Chicken", price = 0, available = true},
        new Chicken {charID = 1, charName = "Rooster", price = 150, available = true},
        new Chicken {charID = 2, charName = "Duck", price = 200, available = true},
        new Chicken {charID = 3, charName = "Turkey", price = 500, available = false},
    };
}

public class Chicken
{
    public int charID;
    public string charName;
    public int price;
    public bool available;
    public GameObject chikenPrefab;
}
