/*
 * Gives each game event its own call, which packs the arguments into a dictionary keyed by
 * parameter name and passes it, with the event name, through the one private Send to Unity
 * Analytics' CustomEvent.
 */
using System.Collections.Generic;

/// <summary>
/// The game's analytics events, each sent with its values.
/// </summary>
public static class Analytics
{
    /// <summary>
    /// Unlike the other events, this one takes its name from the caller, and item is sent as an
    /// empty string when omitted.
    /// </summary>
    public static void Soft_currency(string name, int amount, string item = "")
    {
        Send(name, new Dictionary<string, object> { { "amount", amount }, { "item", item } });
    }

    public static void FirstTimeLoaded()
    {
        // Events that carry no values still send an empty dictionary.
        Send("FirstTimeLoaded", new Dictionary<string, object>());
    }

    public static void MatchStart(int match, int league, string leagueName, string from)
    {
        Send("MatchStart", new Dictionary<string, object> { { "match", match }, { "league", league }, { "leagueName", leagueName }, { "from", from } });
    }

    public static void MatchEnd(int place, int seconds, int roads)
    {
        Send("MatchEnd", new Dictionary<string, object> { { "place", place }, { "seconds", seconds }, { "roads", roads } });
    }

    public static void LeagueChange(int league, string name, int change)
    {
        Send("LeagueChange", new Dictionary<string, object> { { "league", league }, { "name", name }, { "change", change } });
    }

    public static void FirstMatchEnded()
    {
        Send("FirstMatchEnded", new Dictionary<string, object>());
    }

    public static void GotoRestart()
    {
        Send("GotoRestart", new Dictionary<string, object>());
    }

    public static void GotoLobby()
    {
        Send("GotoLobby", new Dictionary<string, object>());
    }

    private static void Send(string name, Dictionary<string, object> values)
    {
        // Every event in this class leaves through this call.
        UnityEngine.Analytics.Analytics.CustomEvent(name, values);
    }
}
