/*
 * Drives the main menu scene and the advertisement manager through frames and sent messages. It
 * checks the best-score label, quitting on Escape, the Play button's scene change, the ad
 * network's setup and the reward callback's pause of time.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : EngineTest
{
    [Fact]
    public void MainMenuShowsTheBestScoreOnlyAboveZeroPlaysAndQuits()
    {
        Load("MainMenu");
        // Prefs are cleared per test, so with no best score the label stays disabled.
        Assert.False(GameObject.Find("BestScore").GetComponent<Text>().enabled);

        PlayerPrefs.SetInt("BestScore", 30);
        Load("MainMenu");
        Text best = GameObject.Find("BestScore").GetComponent<Text>();
        Assert.True(best.enabled);
        Assert.Equal("BEST SCORE: 30", best.text);

        Input.keyDown = KeyCode.Escape;
        Engine.Step();
        Assert.True(Application.quitRequested);

        string loaded = null;
        System.Action<string> lay = SceneManager.sceneLoader;
        // Wraps the host's loader so the requested scene name is recorded while the scene is still
        // laid out.
        SceneManager.sceneLoader = scene => { loaded = scene; lay(scene); };
        GameObject.Find("MainMenu").SendMessage("Play");
        Assert.Equal("LevelSelection", loaded);
        Assert.Null(GameObject.Find("MainMenu"));
    }

    [Fact]
    public void AdvertisementMgrStartsTheConfiguredNetworkAndHandsOnTheReward()
    {
        Load("MainMenu");
        UnityAdsNetwork network = GameObject.Find("AdvertisementMgr").GetComponent<UnityAdsNetwork>();
        Assert.Equal("1234567", network.appId);
        Assert.True(Advertisement.isInitialized);

        bool? rewarded = null;
        // The reward callback runs before ShowRewardVideoAd returns. Time stays paused at 0 until
        // the next frame restores 1.
        Assert.True(AdvertisementMgr.Instance.ShowRewardVideoAd(r => rewarded = r));
        Assert.True(rewarded);
        Assert.Equal(0f, Time.timeScale);
        Engine.Step();
        Assert.Equal(1f, Time.timeScale);
        Assert.True(AdvertisementMgr.Instance.ShowInterstitialAd());
        Assert.False(network.ShowBannerAd());
    }
}
