/*
 * Tests the promotion popup and PromoMgr against picture files written into the local directory.
 * Each file has only enough PNG header for the game to read a size. Shown steps a frame and
 * reports the displayed texture's width, so the width identifies which picture is on screen.
 */
using System.IO;
using Game.Frame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PromoTests : EngineTest
{
    /// <summary>As much of a PNG as its header holds: width and height.</summary>
    static string Picture(string name, int size)
    {
        // In the PNG header, width and height end at bytes 19 and 23 as big-endian numbers.
        // Writing only those low bytes limits the size to 0..255.
        byte[] png = new byte[24];
        png[19] = (byte)size;
        png[23] = (byte)size;
        string path = Path.Combine(UtilityV2.GetLocalDirectory(), name);
        File.WriteAllBytes(path, png);
        return path;
    }

    static int Shown(string ui)
    {
        Engine.Step();
        return GameObject.Find(ui).GetComponentInChildren<Image>().sprite.texture.width;
    }

    [Fact]
    public void UIPromoShowsThePictureOpensItsLinkAndCloses()
    {
        SPromoInfo info = new SPromoInfo { PicPath = Picture("ui.png", 2), TargetUrl = "https://example.com/promo" };
        GameObject ui = UIPromo.Show(info);
        Assert.Equal(2, Shown("UIPromo"));
        // While the popup is open, showing again returns the same object.
        Assert.Same(ui, UIPromo.Show(info));
        ui.SendMessage("OnClick_Pic");
        Assert.Equal("https://example.com/promo", Application.openedURL);
        ui.SendMessage("OnClick_Close");
        Assert.Null(GameObject.Find("UIPromo"));
        // A picture that does not exist yields no popup at all.
        Assert.Null(UIPromo.Show(new SPromoInfo { PicPath = "missing.png" }));
        Assert.Null(GameObject.Find("UIPromo"));
    }

    [Fact]
    public void PromoMgrShowsTheCachedPromotionsInTurnWhenNoServerAnswers()
    {
        Load("MainMenu");
        // With no cached list and no server, neither kind of promotion can be shown.
        Assert.False(PromoMgr.Instance.ShowPromo());
        Assert.False(PromoMgr.Instance.ShowPromoBanner());

        // The scene is cleared so that the next MainMenu load makes a PromoMgr that reads the list
        // cached in prefs below.
        Engine.Reset();
        string url = "http://game.promo.example/pics/";
        PlayerPrefs.SetString("promolist", "{\"state\":\"1\",\"msg\":\"\",\"data\":[" +
            $"{{\"Title\":\"A\",\"PicUrl\":\"{url}a.png\",\"TargetUrl\":\"https://example.com/a\",\"IsBanner\":0}}," +
            $"{{\"Title\":\"B\",\"PicUrl\":\"{url}b.png\",\"TargetUrl\":\"https://example.com/b\",\"IsBanner\":0}}," +
            $"{{\"Title\":\"C\",\"PicUrl\":\"{url}c.png\",\"TargetUrl\":\"https://example.com/c\",\"IsBanner\":1}}]}}");
        string a = Picture("a.png", 1);
        Picture("b.png", 2);
        Picture("c.png", 3);
        Load("MainMenu");
        // Loading twice must still leave a single PromoMgr.
        Load("MainMenu");
        Assert.Single(Object.FindObjectsOfType<PromoMgr>());
        Assert.True(PromoMgr.Instance.ShowPromo());
        Assert.Equal(1, Shown("UIPromo"));
        Assert.True(PromoMgr.Instance.ShowPromo());
        // The two non-banner entries are shown in turn, at widths 1 then 2. The banner entry, at
        // width 3, goes to its own popup.
        Assert.Equal(2, Shown("UIPromo"));
        Assert.True(PromoMgr.Instance.ShowPromoBanner());
        Assert.Equal(3, Shown("UIPromo_Banner"));
        File.Delete(a);
        // Once a.png is deleted, the next promotion cannot be shown.
        Assert.False(PromoMgr.Instance.ShowPromo());
    }
}
