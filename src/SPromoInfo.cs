/// <summary>
/// One promotion from the promo server's list, with where its picture is kept on this device.
/// </summary>
public class SPromoInfo
{
    public string Title;
    public string PicUrl;
    public string TargetUrl;
    public string PicPath;
    public int IsBanner;
}
