using UnityEngine;

/// <summary>
/// A league: the match score is (roads bonus) * (100 - place) * KValue - SValue, and the total
/// score moves the player up or down.
/// </summary>
public class League
{
    public string Name;
    public Sprite Icon;
    public float KValue;
    public float SValue;
    public int ScoreToUpLeague;
    public int ScoreToDownLeague;
}
