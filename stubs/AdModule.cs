// Stand-in for the ad network's module: a requested rewarded video is loaded at once, and showing
// it uses it up. Nothing is shown to anyone.
using UnityEngine;

public class AdModule
{
    private bool _rewardedLoaded;
    public static AdModule Instance { get; } = new AdModule();

    public void RequestInterstitial() => Debug.Log("ads: interstitial requested");
    public void RequestRewardBasedVideo() => _rewardedLoaded = true;
    public bool IsRewardedLoaded() => _rewardedLoaded;

    public void ShowRewardBasedVideo()
    {
        _rewardedLoaded = false;
        Debug.Log("ads: rewarded video shown");
    }
}
