/*
 * Shows Google Mobile Ads banners, interstitials and rewarded videos, plus Unity Ads, but only
 * while the purchase value from the purchases manager is 0. Init must run first. It picks the
 * platform's ad unit IDs, gets the rewarded-video singleton, attaches its handlers and preloads an
 * interstitial. Each interstitial is shown once, dropped on close and replaced by a fresh request.
 * A rewarded video is reloaded on close and retried every half second after a failed load. Showing
 * an ad sets AdGamePaused.paused outside the macOS editor, and the close and reward handlers clear
 * it again.
 */
using System.Collections;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class AdmobManager : MonoBehaviour
{
    string gameId = "YOUR_UNITY_ADS_GAME_ID";

    public string placementId = "rewardedVideo";

    private BannerView bannerView;
    private InterstitialAd interstitial;
    NativeExpressAdView nativeExpressAdView;

    private RewardBasedVideoAd rewardBasedVideo;

    private bool initialized = false;

    // Android IDs
    [Header("IDs Android:")]
    public string androidBannerID = string.Empty;
    public string androidInterstitialID = string.Empty;
    public string androidRewardVideoID = string.Empty;

    // iOS IDs
    [Space(10f)]
    [Header("IDs iOS:")]
    public string iosBannerID = string.Empty;
    public string iosInterstitialID = string.Empty;
    public string iosRewardVideoID = string.Empty;

    // Current platform IDs
    private string currentBannerID = string.Empty;
    private string currentInterstitialID = string.Empty;
    private string currentRewardVideoID = string.Empty;
    
    /// <summary>
    /// Set while a retry coroutine is waiting, so a run of load failures has at most one retry
    /// pending at a time.
    /// </summary>
    private bool retryRequestVideoAdStarted = false;
    /// <summary>
    /// Nothing here resets this, so only the first RequestBanner call creates a BannerView and
    /// later calls reuse it.
    /// </summary>
    bool bannerRequested = false;

    public void Init()
    {
        // Unity Ads is initialised only for players whose purchase value is 0, and the second
        // argument turns on test mode.
        if(MainManager.instance.purchasesManager.GetPlayerPurchased() == 0)
        {
            if(Advertisement.isSupported)
            {
                Advertisement.Initialize(gameId, true);
            }
        }
        // set device platform ID
        if (Application.platform == RuntimePlatform.Android)
        {
            currentBannerID = androidBannerID;
            currentInterstitialID = androidInterstitialID;
            currentRewardVideoID = androidRewardVideoID;
        }
        else
        {
            currentBannerID = iosBannerID;
            currentInterstitialID = iosInterstitialID;
            currentRewardVideoID = iosRewardVideoID;
        }

        // Get singleton reward based video ad reference.
        rewardBasedVideo = RewardBasedVideoAd.Instance;

        // RewardBasedVideoAd is a singleton, so handlers should only be registered once.
        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
        rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
    
        // Preloads an interstitial so one can be ready by the time GetEndGameAd checks
        // IsInterstitialLoaded.
        RequestInterstitial();

        initialized = true;

        SetLog("Ads System Initialized!");

        // With logging off, this clears whatever text the log label was given in the scene.
        if (!useLog && logText != null)
            logText.text = string.Empty;
    }

    public bool IsUnityAdLoaded()
    {
        // Players with a non-zero purchase value always get false, so callers never try a Unity ad
        // for them.
        if (MainManager.instance.purchasesManager.GetPlayerPurchased() == 0)
        {
            return Advertisement.IsReady();
        }
        else
        {
            return false;
        }
    }

    public void ShowUnityAd()
    {
        if (MainManager.instance.purchasesManager.GetPlayerPurchased() == 0)
        {
            // Shows the default placement with no result callback.
            Advertisement.Show();
        }
    }

    void HandleUnityShowResult (ShowResult result) 
    {
    
        if (result == ShowResult.Finished) {
            Debug.Log("Video completed - Offer a reward to the player");
        }
        else if (result == ShowResult.Skipped) {
            Debug.LogWarning("Video was skipped - Do NOT reward the player");
    
        }
        else if (result == ShowResult.Failed) {
            Debug.LogError("Video failed to show");
        }
    }

    /// <summary>
    /// Writes only when logging is on and a label is assigned, so calls from the ad handlers do
    /// nothing otherwise.
    /// </summary>
    private void SetLog(string log)
    {
        if (!useLog || logText == null)
            return;

        logText.text = log;
    }

    public void ShowInterstitial()
    {
        if (IsInterstitialLoaded() && MainManager.instance.purchasesManager.GetPlayerPurchased() == 0)
        {
            // The flag set here is cleared in HandleInterstitialClosed.
            if (Application.platform != RuntimePlatform.OSXEditor) 
                AdGamePaused.paused = true;

            interstitial.Show();
        }
    }

    public void ShowRewardVideo()
    {
        if (IsRewardVideoLoaded() && MainManager.instance.purchasesManager.GetPlayerPurchased() == 0)
        {
            if (Application.platform != RuntimePlatform.OSXEditor) 
                AdGamePaused.paused = true;

            rewardBasedVideo.Show();
        }
    }

    /// <summary>
    /// Builds a request with no targeting options. Both the interstitial and the rewarded-video
    /// loads use it.
    /// </summary>
    private AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder()
          .Build();
    }

    public void RequestBanner()
    {
        if(MainManager.instance.purchasesManager.GetPlayerPurchased() == 0)
        {
            if(bannerRequested == false)
            {
                // A bottom SmartBanner that loads at once; HideBanner and ShowBanner later toggle
                // it without loading again.
                bannerView = new BannerView(currentBannerID, AdSize.SmartBanner, AdPosition.Bottom);
                AdRequest request = new AdRequest.Builder()
                .Build();
                bannerView.LoadAd(request);
                bannerRequested = true;
                SetLog("Banner Requested");
            }
        }
    }

    public void ShowBanner()
    {
        if(MainManager.instance.purchasesManager.GetPlayerPurchased() == 0)
        {
            bannerView.Show();
        }
    }

    public void HideBanner()
    {
        if (bannerView != null)
        {
            bannerView.Hide();
        }
    }

    public void RequestInterstitial()
    {
        if(MainManager.instance.purchasesManager.GetPlayerPurchased() == 0)
        {
            // While the field is non-null, later calls do nothing. HandleInterstitialClosed drops
            // the shown interstitial, so the next call creates and loads a new one.
            if (interstitial == null)
            {
                // Handlers are attached to each new instance, so every interstitial reports its
                // own load and close events.
                interstitial = new InterstitialAd(currentInterstitialID);

                // Register for ad events.
                interstitial.OnAdLoaded += HandleInterstitialLoaded;
                interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
                interstitial.OnAdOpening += HandleInterstitialOpened;
                interstitial.OnAdClosed += HandleInterstitialClosed;
                interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;

                // Load the interstitial with the request.
                interstitial.LoadAd(CreateAdRequest());
                SetLog("Interstitial Requested");
            }
        }
    }

    public void RequestRewardBasedVideo()
    {
        // Clears the reward flag before each load, so it records only a reward from the video
        // about to load.
        videoRewarded = false;
        // Unlike the interstitial and banner requests, this load does not check the purchase
        // value.
        rewardBasedVideo.LoadAd(CreateAdRequest(), currentRewardVideoID);
        SetLog("Reward Requested");
    }

    public bool IsInterstitialLoaded()
    {
        // False until RequestInterstitial has created an instance. It stays false after a close if
        // the purchase value is no longer 0, since no replacement is created then.
        if (interstitial == null)
            return false;

        return interstitial.IsLoaded();
    }

    public bool IsRewardVideoLoaded()
    {
        if (rewardBasedVideo == null)
            return false;

        return rewardBasedVideo.IsLoaded();
    }

    #region Interstitial callback handlers

    public void HandleInterstitialLoaded(object sender, System.EventArgs args)
    {
        SetLog("Interstitial Loaded");
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        SetLog("Interstitial Failed to Load" + args.Message);
    }

    public void HandleInterstitialOpened(object sender, System.EventArgs args)
    {
        SetLog("Interstitial Opened");
    }

    public void HandleInterstitialClosed(object sender, System.EventArgs args)
    {
        print("HandleInterstitialClosed event received");
        SetLog("Interstitial Closed");

        // Undoes the pause set in ShowInterstitial.
        AdGamePaused.paused = false;

        // An interstitial is shown only once.
        interstitial = null;
        // Because the field was just set to null, this creates and loads a fresh interstitial for
        // the next show.
        RequestInterstitial();
    }

    public void HandleInterstitialLeftApplication(object sender, System.EventArgs args)
    {
        SetLog("Interstitial Left Application");
    }

    #endregion

    #region RewardBasedVideo callback handlers

    public void HandleRewardBasedVideoLoaded(object sender, System.EventArgs args)
    {
        SetLog("Reward Video Loaded");
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        SetLog("Reward Video Failed to Load"+ args.Message);
        // retry load video
        if (!retryRequestVideoAdStarted)
        {
            retryRequestVideoAdStarted = true;
            StartCoroutine(RetryRequestRewardVideo());
        }
    }

    private IEnumerator RetryRequestRewardVideo()
    {
        // The flag is cleared before reloading so that, if this request also fails, its failure
        // handler can schedule another retry. The result is a new attempt every 0.5 seconds until
        // a load succeeds.
        yield return new WaitForSeconds(0.5f);
        retryRequestVideoAdStarted = false;
        RequestRewardBasedVideo();
    }

    public void HandleRewardBasedVideoOpened(object sender, System.EventArgs args)
    {
        SetLog("Reward Video Opened");
        
        if (Application.platform != RuntimePlatform.OSXEditor) 
            AdGamePaused.paused = true;
    }

    public void HandleRewardBasedVideoStarted(object sender, System.EventArgs args)
    {
        SetLog("Reward Video Started");
    }

    public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
    {
        SetLog("Reward Video Closed");

        // Clears the pause and loads the next video at once, so one can be ready for the following
        // show.
        AdGamePaused.paused = false;
        Debug.Log("Reward Video - Closed!");

        RequestRewardBasedVideo();
    }

    /// <summary>
    /// Set to true by HandleRewardBasedVideoRewarded and cleared by every RequestRewardBasedVideo
    /// call.
    /// </summary>
    bool videoRewarded = false;

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        double amount = args.Amount;
        SetLog("Reward Video - Rewarded: " + amount);

        // The game is unpaused on reward as well as on close.
        AdGamePaused.paused = false;
        
        videoRewarded = true;

        Debug.Log("Reward Video - Rewarded!");
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, System.EventArgs args)
    {
        SetLog("Reward Video Left Application");
    }
    #endregion

    /// <summary>
    /// When false, SetLog writes nothing and Init blanks logText.
    /// </summary>
    public bool useLog;
    [SerializeField]
    private Text logText;

}
