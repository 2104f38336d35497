/*
 * Displays one promotion in a prefab chosen by its banner flag, loads the saved picture from disk
 * into an Image, and opens the target link when the picture is clicked.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class UIPromo : MonoBehaviour
{

    SPromoInfo m_promoInfo;
    public Image m_Pic;
    public static GameObject Show(SPromoInfo promoInfo)
    {
        string uiName = promoInfo.IsBanner == 1 ? "UIPromo_Banner" : "UIPromo";
        // An existing view with this name is reused and reactivated. A new one is renamed from its
        // "(Clone)" name to the bare name so that this lookup finds it next time.
        GameObject goTemp = GameObject.Find(uiName);
        if (goTemp == null)
        {
            goTemp = Instantiate(Resources.Load(string.Format("Prefabs/{0}", uiName))) as GameObject;
            goTemp.name = uiName;
        }
        else
        {
            goTemp.SetActive(true);
        }
  
        UIPromo uipromo = goTemp.GetComponent<UIPromo>();
        // If the picture file is missing, the view is destroyed and null is returned, even when
        // that view was already on screen.
        if (!uipromo.ShowPromo(promoInfo))
        {
            Destroy(goTemp);
            return null;
        }
        return goTemp;
    }

    private void Start()
    {
        
    }
    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnClick_Close()
    {
        Destroy(gameObject);
    }

    public void OnClick_Pic()
    {
        if (m_promoInfo == null)
        {
            return;
        }
        Application.OpenURL(m_promoInfo.TargetUrl);
    }

    private IEnumerator ShowMyPromLocal(SPromoInfo promoInfo)
    {
        using WWW www = new WWW("file:///" + promoInfo.PicPath);
        yield return www;
        if (www.error == null)
        {

            Texture2D texture = www.texture;
            // The sprite covers the whole texture, with its pivot at the bottom-left corner.
            m_Pic.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));

        }
        else
        {
            Debug.Log(www.error);
        }
    }

    public bool ShowPromo(SPromoInfo promoInfo)
    {
        if (File.Exists(promoInfo.PicPath))
        {
            m_promoInfo = promoInfo;
            StartCoroutine(ShowMyPromLocal(promoInfo));
            return true;
        }
        return false;
    }
}
