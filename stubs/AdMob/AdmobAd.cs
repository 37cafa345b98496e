// Plain stand-in of the AdMob plug-in: each call prints what it was asked. No ad is ever loaded.
using System;

public class AdmobAd
{
    public enum BannerAdType { SmartBanner }
    public enum AdLayout { Top }

    static AdmobAd instance;
    public static AdmobAd Instance() { return instance ?? (instance = new AdmobAd()); }

    public void LoadBannerAd(BannerAdType type, AdLayout layout, bool show) { Console.WriteLine("Ad: load banner " + type + " at " + layout); }
    public void ShowBannerAd() { Console.WriteLine("Ad: show banner"); }
    public void HideBannerAd() { Console.WriteLine("Ad: hide banner"); }
    public void DestroyBannerAd() { Console.WriteLine("Ad: destroy banner"); }
    public void LoadInterstitialAd(bool show) { Console.WriteLine("Ad: load interstitial"); }
}

public static class AdmobAdListener
{
    public static bool LoadedAd;
}
