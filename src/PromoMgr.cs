/*
 * Fetches a promotion list from a web endpoint, falls back to a copy cached in PlayerPrefs, and
 * splits the entries into a full-screen list and a banner list. For each entry a second coroutine
 * saves the picture as a local file. ShowPromo and ShowPromoBanner then hand the next entry, in
 * round-robin order, to UIPromo, but only once its picture file exists. One instance survives
 * scene loads through the Instance lookup in Awake.
 */
using LitJson;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class PromoMgr : MonoBehaviour
{
    //单例
    private static PromoMgr instance = null;

    int m_promoIndex = 0;
    int m_promoBannerIndex = 0;

    List<SPromoInfo> m_promoList = new List<SPromoInfo>();
    List<SPromoInfo> m_promoBannerList = new List<SPromoInfo>();

    float m_fShowDuration = 3 * 60f;

    public static PromoMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = GameObject.FindObjectOfType<PromoMgr>();
            }
            return instance;
        }
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Instance returns the first PromoMgr found in the scene; any other copy destroys itself, so
    /// only one instance keeps loading and rotating promos.
    /// </summary>
    private void Awake()
    {
        if (Instance == this)
        {
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }

    }

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(LoadPromoListFromWeb());
    }

  
    // Update is called once per frame
    void Update()
    {
        m_fShowDuration -= Time.deltaTime;
    }

    public IEnumerator LoadPromoListFromWeb()
    {
        string lang = "en";

        switch (Application.systemLanguage)
        {
            case SystemLanguage.ChineseSimplified:
                lang = "zh";
                break;
            default:
                lang = "en";
                break;

        }


        //建立连接
        string url = $"http://game.promo.example/index/index/promolist?AppID={Application.identifier}&lang={lang}";


        using WWW www = new WWW(url);
        yield return www;

        m_promoList.Clear();
        string jsonStr = string.Empty;
        if (www.error == null)
        {

            jsonStr = www.text;
        }
        else
        {
            // On a network error the last list that parsed with state "1" is reused; with nothing
            // cached, the coroutine ends without adding entries.
            jsonStr = PlayerPrefs.GetString("promolist", string.Empty);
            if (jsonStr.Length==0)
            {
                yield break;
            }
        }

        //解析json字符串、
        JsonData jdroot = JsonMapper.ToObject(jsonStr);
        string state = jdroot["state"].ToString();
        string msg = jdroot["msg"].ToString();
        if (state == "1")
        {
            // Only a list that reads is kept for when the server can't be reached.
            PlayerPrefs.SetString("promolist", jsonStr);
            JsonData jdpromolist = jdroot["data"];
            for (int i = 0; i < jdpromolist.Count; i++)
            {
                SPromoInfo info = new SPromoInfo();
                info.Title = jdpromolist[i]["Title"].ToString();
                info.PicUrl = jdpromolist[i]["PicUrl"].ToString();
                info.TargetUrl = jdpromolist[i]["TargetUrl"].ToString();
                info.PicPath = GetLocalPicPath(info.PicUrl);
                // Any nonzero IsBanner value puts the entry in the banner list, and a value that
                // is not an integer string makes Convert.ToInt32 throw.
                info.IsBanner = System.Convert.ToInt32(jdpromolist[i]["IsBanner"].ToString());
                if (info.IsBanner == 0)
                {
                    m_promoList.Add(info);
                }
                else
                {
                    m_promoBannerList.Add(info);
                }
                // Each picture downloads in its own coroutine, so the loop does not wait and
                // pictures can land on disk in any order.
                StartCoroutine(LoadPicFromWeb(info));
            }
        }


    }

    IEnumerator LoadPicFromWeb(SPromoInfo promoInfo) 
    {

        // A file already at PicPath is reused as is, so a changed picture saved under the same
        // file name is not fetched again.
        if (File.Exists(promoInfo.PicPath))
        {
            yield break;
        }
        using WWW www = new WWW(promoInfo.PicUrl);
        Debug.Log("url:" + promoInfo.PicUrl);
        yield return www;
        if (www.error!=null)
        {
            Debug.Log(www.error);
            yield break;
        }
        else
        {
            Texture2D texture = www.texture;
            byte[] data = texture.EncodeToPNG();
            Destroy(texture);
            File.WriteAllBytes(promoInfo.PicPath, data);

        }
    }

    public bool ShowPromo()
    {
        if(m_promoList.Count == 0)
        {
            return false;
        }
        // Example: with 3 entries and the index at 5, 5 % 3 = 2 selects the third entry. The index
        // only advances after a show, so an entry whose picture is not on disk yet makes every
        // call return false until the file arrives.
        m_promoIndex = m_promoIndex % m_promoList.Count;
        var info = m_promoList[m_promoIndex];
        if (File.Exists(info.PicPath))
        {
            UIPromo.Show(info);
            m_promoIndex++;
            return true;
        }
        return false;

    }

    public bool ShowPromoBanner()
    {
        if (m_promoBannerList.Count == 0)
        {
            return false;
        }
        m_promoBannerIndex = m_promoBannerIndex % m_promoBannerList.Count;
        var info = m_promoBannerList[m_promoBannerIndex];
        if (File.Exists(info.PicPath))
        {
            UIPromo.Show(info);
            m_promoBannerIndex++;
            return true;
        }
        return false;
    }

    string GetLocalPicPath(string url)
    {
        // With no '/' the index is -1, and Substring(0) keeps the whole string.
        int index = url.LastIndexOf('/');
        string picName = url.Substring(index + 1);
        foreach (char c in Path.GetInvalidFileNameChars())
        {
            picName = picName.Replace(c, '_');
        }
        picName = picName.Replace('\\', '_').Replace('/', '_');
        // A name made only of dots, such as "..", would name a directory, so its dots become
        // underscores and ".." gives "__".
        if (picName.Trim('.').Length == 0)
        {
            picName = picName.Replace('.', '_');
        }
        return Game.Frame.UtilityV2.GetLocalDirectory() + "/" + picName;
    }
}
