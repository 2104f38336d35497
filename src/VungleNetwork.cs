/*
 * Carries app, banner, interstitial and rewarded-video ID fields, with no methods.
 */
using UnityEngine;

public class VungleNetwork : BasicAdNetwork
{
    public string appId;

    public string bannerId;
    public string interstitialId;
    public string rewardedVideoId;
}
