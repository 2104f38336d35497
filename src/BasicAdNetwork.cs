using System.Xml;
using UnityEngine;

/// <summary>
/// The base of each ad network that AdvertisementMgr starts. A network answers false for each kind
/// of ad that it does not override.
/// </summary>
public class BasicAdNetwork : MonoBehaviour
{
    public virtual void InitNetwork(XmlNode configXml, bool testMode)
    {
    }

    public virtual bool IsInterstitialAdReady()
    {
        return false;
    }

    public virtual bool IsReadyRewardAd()
    {
        return false;
    }

    public virtual bool ShowBannerAd()
    {
        return false;
    }

    public virtual bool ShowInterstitialAd()
    {
        return false;
    }

    public virtual bool ShowRewardVideoAd()
    {
        return false;
    }
}
