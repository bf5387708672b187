// Stand-in for the ad service (AdMob and Unity Ads): each call prints one line naming the ad.
using System;

public class Ads
{
    public static Ads instance = new Ads();

    public void ShowAdmobBannerAd()
    {
        Console.WriteLine("Ad: AdMob banner shown");
    }

    public void HideAdmobBannerAd()
    {
        Console.WriteLine("Ad: AdMob banner hidden");
    }

    public void ShowAdmobInterstitialAd()
    {
        Console.WriteLine("Ad: AdMob interstitial shown");
    }

    public void ShowUnityAd()
    {
        Console.WriteLine("Ad: Unity ad shown");
    }
}
