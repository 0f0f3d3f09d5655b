// Stand-in for the ad network's module: a requested rewarded video is loaded at once, and showing
// it uses it up. Nothing is shown to anyone: the start says whether the open video was watched to
// the end, which pays its reward, or skipped.
using System;
using UnityEngine;

public class AdModule
{
    private bool _rewardedLoaded;
    private Action _onRewarded;
    public static AdModule Instance { get; } = new AdModule();

    public void RequestInterstitial() => Debug.Log("ads: interstitial requested");
    public void RequestRewardBasedVideo() => _rewardedLoaded = true;
    public bool IsRewardedLoaded() => _rewardedLoaded;

    public void ShowRewardBasedVideo(Action onRewarded)
    {
        if (!_rewardedLoaded) return;
        _rewardedLoaded = false;
        _onRewarded = onRewarded;
        Debug.Log("ads: rewarded video shown");
    }

    /// <summary>Closes the open video, watched to the end or skipped.</summary>
    internal void Close(bool watched)
    {
        var onRewarded = _onRewarded;
        _onRewarded = null;
        if (watched) onRewarded();
    }
}
