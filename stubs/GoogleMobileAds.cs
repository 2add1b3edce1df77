// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): no ad network here; an ad loads at once
// unless its ad unit id is empty, and showing one raises its events synchronously.
using System;

// OnAdLeavingApplication is never raised: nothing here leaves the app.
#pragma warning disable CS0067

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition { Bottom }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    // Only declared as a field type by the callers.
    public class NativeExpressAdView { }

    public class BannerView
    {
        private readonly string adUnitId;

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
            this.adUnitId = adUnitId;
        }

        public bool Loaded { get; private set; }
        public bool Visible { get; private set; }

        public void LoadAd(AdRequest request) => Loaded = !string.IsNullOrEmpty(adUnitId);
        public void Show() => Visible = Loaded;
        public void Hide() => Visible = false;
    }

    // What an interstitial and a reward video share: loading by ad unit id, the common events, and
    // showing, which spends the ad before any event (the Closed handler may load the next one).
    public abstract class FullScreenAd
    {
        private bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        protected void Load(string adUnitId)
        {
            loaded = !string.IsNullOrEmpty(adUnitId);
            if (loaded)
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            else
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "empty ad unit id" });
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            Showing();
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void Showing() { }
    }

    public class InterstitialAd : FullScreenAd
    {
        private readonly string adUnitId;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request) => Load(adUnitId);
    }

    public class RewardBasedVideoAd : FullScreenAd
    {
        private static RewardBasedVideoAd instance;

        private RewardBasedVideoAd() { }

        public static RewardBasedVideoAd Instance => instance ?? (instance = new RewardBasedVideoAd());

        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId) => Load(adUnitId);

        protected override void Showing()
        {
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, new Reward { Type = "coins", Amount = 1 });
        }

        // Drops the singleton, so a fresh scene starts with no handlers.
        internal static void Reset() => instance = null;
    }
}
