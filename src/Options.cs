using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The options the settings panel changes: the avatar the texts speak of, the controls, and
/// pause.
/// </summary>
public class Options
{
    public static Options Instance { get; } = new Options();

    public string Avatar { get; private set; } = "chicken";
    public UnityEvent<string> AvatarChanged = new UnityEvent<string>();

    public bool TwoButtonsControlls
    {
        get => PlayerPrefs.GetInt("TwoButtonsControlls") == 1;
        set => PlayerPrefs.SetInt("TwoButtonsControlls", value ? 1 : 0);
    }

    public void UpdateAvatar(string name)
    {
        Avatar = name;
        AvatarChanged.Invoke(name);
    }

    public void SetPause(bool pause)
    {
        GameController.Instance.Pause = pause;
    }
}
