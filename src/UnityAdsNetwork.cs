/*
 * Connects the Unity Ads SDK to the BasicAdNetwork interface, using the "video" placement for
 * interstitials and "rewardedVideo" for rewarded ads. Each show freezes game time until the ad
 * closes. Only a finished rewarded ad reports a reward to AdvertisementMgr.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsNetwork : BasicAdNetwork
{
    public string appId = null;

   
    public override void InitNetwork(XmlNode configXml, bool testMode)
    {
        // The config node needs an appId attribute; without it the indexer yields null and reading
        // Value throws.
        appId = configXml.Attributes["appId"].Value;
        Advertisement.debugMode = testMode;

        // Initialize is skipped once the SDK reports it is initialized, so repeated InitNetwork
        // calls only update the appId and debug mode.
        if (!Advertisement.isInitialized)
        {
            Debug.Log("UnityAds Initialize");
            Advertisement.Initialize(appId);
        }

    }

    public bool IsReady(string zone = "video")
    {
        return Advertisement.IsReady(zone);
    }

    public override bool IsInterstitialAdReady()
    {
        return IsReady();
    }
    public override bool IsReadyRewardAd()
    {
        return IsReady("rewardedVideo");
    }

    /// <summary>
    /// Always false, so callers treat a banner as not shown on this network.
    /// </summary>
    public override bool ShowBannerAd()
    {
        return false;
    }


    public override bool ShowInterstitialAd()
    {
        string placeId = "video";
        if (IsReady(placeId))
        {
            ShowOptions so = new ShowOptions();
            so.resultCallback = HandleShowResult;
            Advertisement.Show(placeId, so);
            StartCoroutine(WaitForAd());
            Debug.Log("UnityAds ShowInterstitialAd");
            return true;
        }
        else
        {
            Debug.Log("UnityAds video ad is not ready yet");
            return false;
        }
    }

    public override bool ShowRewardVideoAd()
    {
        string placeId = "rewardedVideo";
        if (IsReady(placeId))
        {
            ShowOptions so = new ShowOptions();
            so.resultCallback = HandleRewardedVideoShowResult;
            Advertisement.Show(placeId, so);
            StartCoroutine(WaitForAd());
            return true;
        }
        else
        {
            Debug.Log("UnityAds Reward video ad is not ready yet");
            return false;
        }
    }

    IEnumerator WaitForAd()
    {

        float currentTimeScale = Time.timeScale;
        Time.timeScale = 0f;

        // The wait begins one frame after Show is called. When isShowing turns false, the saved
        // scale is restored rather than 1, so a game that was already slowed or paused stays that
        // way.
        yield return null;

        while (Advertisement.isShowing)
            yield return null;

        Time.timeScale = currentTimeScale;
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("Ad Finished.");
                break;
            case ShowResult.Skipped:
                Debug.Log("Ad skipped. Son, I am dissapointed in you");
                break;
            case ShowResult.Failed:
                Debug.Log("I swear this has never happened to me before");
                break;
        }
    }
    private void HandleRewardedVideoShowResult(ShowResult result)
    {
        switch (result)
        {
            // Only Finished grants the reward; Skipped and Failed just log.
            case ShowResult.Finished:
                AdvertisementMgr.Instance.OnAdRewarded(true);
                Debug.Log("RewardedVideo Ad Finished.");
                break;
            case ShowResult.Skipped:
                Debug.Log("RewardedVideo Ad skipped. Son, I am dissapointed in you");
                break;
            case ShowResult.Failed:
                Debug.Log("I swear this has never happened to me before");
                break;
        }
    }
  
}
