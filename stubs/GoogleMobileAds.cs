// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api): no ad network; each call prints
// what it does.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) => Console.WriteLine("MobileAds: initialize " + appId);
    }

    public enum AdSize { Banner }

    public enum AdPosition { Bottom }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class BannerView
    {
        readonly string m_text;

        public BannerView(string adUnitId, AdSize size, AdPosition position) => m_text = $"{size} {adUnitId} at {position}";

        public void LoadAd(AdRequest request) => Console.WriteLine("MobileAds: banner shown, " + m_text);
        public void Destroy() => Console.WriteLine("MobileAds: banner hidden, " + m_text);
    }
}
