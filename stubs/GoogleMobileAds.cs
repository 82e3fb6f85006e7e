// Stand-in for the AdMob banner service (GoogleMobileAds.Api), not the service: the banner prints when it
// is loaded, shown, hidden and destroyed, and fails to load while the internet is unreachable.
using System;
using Stubs;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) { }
    }

    public sealed class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition { Top, Bottom }

    public sealed class AdRequest
    {
        public sealed class Builder
        {
            public Builder TagForChildDirectedTreatment(bool tag) => this;
            public Builder AddExtra(string key, string value) => this;
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class BannerView
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

        /// <summary>
        /// The load outcome depends only on Application.internetReachability, and the event is
        /// raised before LoadAd returns, unlike the AdMob SDK, which loads over the network and
        /// reports later.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            if (UnityEngine.Application.internetReachability == UnityEngine.NetworkReachability.NotReachable)
            {
                Host.Output("[ad] banner failed to load");
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs());
                return;
            }
            Host.Output("[ad] banner loaded");
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public void Show() => Host.Output("[ad] banner shown");
        public void Hide() => Host.Output("[ad] banner hidden");
        public void Destroy() => Host.Output("[ad] banner destroyed");
    }
}
