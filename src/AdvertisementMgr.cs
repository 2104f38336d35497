using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// Starts the ad networks named in Resources/Data/AdConfig.xml and shows ads through the first
/// network that is ready.
/// </summary>
public class AdvertisementMgr : MonoBehaviour
{
    private static AdvertisementMgr instance = null;

    List<BasicAdNetwork> m_AdNetworks = new List<BasicAdNetwork>();

    System.Action<bool> m_OnRewarded;

    public static AdvertisementMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = GameObject.FindObjectOfType<AdvertisementMgr>();
            }
            return instance;
        }
    }

    void Start()
    {
        // <AdConfig testMode="..."> holds one <Network class="..."> node per network, with the
        // network's own settings as attributes.
        XmlDocument config = new XmlDocument();
        config.LoadXml(Resources.Load<TextAsset>("Data/AdConfig").text);
        bool testMode = config.DocumentElement.GetAttribute("testMode") == "true";
        foreach (XmlElement node in config.DocumentElement.SelectNodes("Network"))
        {
            BasicAdNetwork network = (BasicAdNetwork)gameObject.AddComponent(System.Type.GetType(node.GetAttribute("class")));
            network.InitNetwork(node, testMode);
            m_AdNetworks.Add(network);
        }
    }

    public bool ShowInterstitialAd()
    {
        foreach (BasicAdNetwork network in m_AdNetworks)
        {
            if (network.IsInterstitialAdReady() && network.ShowInterstitialAd())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// onRewarded is told whether the player earned the reward once the video ends.
    /// </summary>
    public bool ShowRewardVideoAd(System.Action<bool> onRewarded)
    {
        foreach (BasicAdNetwork network in m_AdNetworks)
        {
            if (network.IsReadyRewardAd())
            {
                m_OnRewarded = onRewarded;
                if (network.ShowRewardVideoAd())
                {
                    return true;
                }
            }
        }
        m_OnRewarded = null;
        return false;
    }

    public void OnAdRewarded(bool rewarded)
    {
        System.Action<bool> onRewarded = m_OnRewarded;
        m_OnRewarded = null;
        if (onRewarded != null)
        {
            onRewarded(rewarded);
        }
    }
}
