/*
 * Acts as a tab switcher. Activate takes a page key, highlights the matching button and shows only
 * that page's objects, and Start opens the lobby.
 */
using UnityEngine;

public class LobbyUI : MonoBehaviour {
    [SerializeField] private GameObject LobbyPrefab;
    [SerializeField] private GameObject Chicken3DPrefab;
    [SerializeField] private GameObject StorePrefab;
    [SerializeField] private GameObject LeaderboardPrefab;
    [SerializeField] private ButtonColorHelper LobbyButton;
    [SerializeField] private ButtonColorHelper StoreButton;
    [SerializeField] private ButtonColorHelper LeaderboardButton;


	// Use this for initialization
	void Start () {
        Activate("lobby");
    }

    /// <summary>
    /// Keys are "lobby", "store" and "leaderboard"; any other string deselects every button and
    /// hides every page.
    /// </summary>
    public void Activate(string _page) {
        LobbyButton.Select = _page == "lobby";
        StoreButton.Select = _page == "store";
        LeaderboardButton.Select = _page == "leaderboard";
        LobbyPrefab.SetActive(_page == "lobby");
        // The 3D chicken is shown only with the lobby page.
        Chicken3DPrefab.SetActive(_page == "lobby");
        StorePrefab.SetActive(_page == "store");
        LeaderboardPrefab.SetActive(_page == "leaderboard");
    }
}
