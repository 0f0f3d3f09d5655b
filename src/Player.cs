using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The saved profile, kept in PlayerPrefs. A new profile owns chicken 0, and it is current.
/// </summary>
public class Player
{
    public static Player Instance { get; } = new Player();
    private List<int> _ownedSkins;

    public int Silver { get => PlayerPrefs.GetInt("Silver", 100); set => PlayerPrefs.SetInt("Silver", value); }
    public int Gold { get => PlayerPrefs.GetInt("Gold", 5); set => PlayerPrefs.SetInt("Gold", value); }
    public int Score { get => PlayerPrefs.GetInt("Score"); set => PlayerPrefs.SetInt("Score", value); }
    public int League { get => PlayerPrefs.GetInt("League"); set => PlayerPrefs.SetInt("League", value); }
    public int CurrentChicken { get => PlayerPrefs.GetInt("CurrentChicken"); set => PlayerPrefs.SetInt("CurrentChicken", value); }
    public int MatchesPlayed { get => PlayerPrefs.GetInt("MatchesPlayed"); set => PlayerPrefs.SetInt("MatchesPlayed", value); }
    public string Name { get => PlayerPrefs.GetString("Name", "Player"); set => PlayerPrefs.SetString("Name", value); }
    public int FirstLoad { get => PlayerPrefs.GetInt("FirstLoad", 1); set => PlayerPrefs.SetInt("FirstLoad", value); }
    public int FirstMatchEnded { get => PlayerPrefs.GetInt("FirstMatchEnded", 1); set => PlayerPrefs.SetInt("FirstMatchEnded", value); }

    /// <summary>
    /// The getter hands out the same list each time, so adding to it counts; the setter stores it.
    /// </summary>
    public List<int> OwnedSkins
    {
        get => _ownedSkins ?? (_ownedSkins = PlayerPrefs.GetString("OwnedSkins", "0").Split(',').Select(int.Parse).ToList());
        set
        {
            _ownedSkins = value;
            PlayerPrefs.SetString("OwnedSkins", string.Join(",", value));
        }
    }
}
