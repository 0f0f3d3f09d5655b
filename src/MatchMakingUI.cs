using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The matchmaking panel: once shown, it loads the match.
/// </summary>
public class MatchMakingUI : MonoBehaviour
{
    private void OnEnable()
    {
        SceneManager.LoadScene("Game");
    }
}
