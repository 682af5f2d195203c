/*
 * Wraps the Google Mobile Ads SDK for one banner, one rewarded video and one interstitial. Init
 * must run first: until then isAdInit stays false, and every request, show and readiness call
 * returns early or reports false. A rewarded view runs across three calls: ShowRewardVideo stores
 * the two callbacks and clears isGetBonus, the rewarded event sets it, and the closed event starts
 * loading the next video and then runs one of the two callbacks. The remove-ads flag from
 * Manager.Game blocks the banner and the interstitial, but not the rewarded video.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdsManager : MonoBehaviour
{
    private BannerView bannerView;
    private RewardBasedVideoAd rewardBasedVideo;
    private InterstitialAd interstitial;

    private OnAdsVideoIgnoreReward videoRewardIgnoreCallback;
    private OnAdsVideoReward videoRewardCallBack;
    private OnAdsInterstitial interstitialCallBack;

    /// <summary>
    /// Cleared in Awake and set in Init; it is the gate checked at the top of each request, show
    /// and readiness method.
    /// </summary>
    private bool isAdInit;

    /// <summary>
    /// Set only by the rewarded event between a show and its close, so on close it tells whether
    /// the player earned the reward.
    /// </summary>
    private bool isGetBonus;

    /// <summary>
    /// Becomes true on the first banner load event and goes back to false only when Init runs
    /// again.
    /// </summary>
    private bool isBannerShow;


    public void Awake()
    {
        isAdInit = false;
    }

    /// <summary>
    /// Rewarded video readiness is always required. The interstitial and the banner are required
    /// only while ads are not removed, so a remove-ads player is ready once the video has loaded.
    /// </summary>
    public bool IsAdReady()
    {
        if (!isAdInit)
        {
            return false;
        }

        if (!rewardBasedVideo.IsLoaded())
        {
            return false;
        }
        if ((!Manager.Game.IsRemoveAds) && (!interstitial.IsLoaded()))
        {
            return false;
        }
        if ((bannerView == null) && (!Manager.Game.IsRemoveAds))
        {
            return false;
        }
        return true;
    }

    public void Init()
    {
        Debug.Log("Mobile ads init");
        // Init can run again after connectivity returns, so the banner flag is reset here until a
        // new banner load event arrives.
        isBannerShow = false;
        
        // Initialize the Google Mobile Ads SDK.
        MobileAds.Initialize(Common.ADMOD_APP_ID);
        
        //RewardVideo Callback; the video is one instance, so an Init after a reconnect takes the
        //handlers off before adding them again.
        this.rewardBasedVideo = RewardBasedVideoAd.Instance;
        this.rewardBasedVideo.OnAdRewarded -= this.HandleRewardBasedVideoRewarded;
        this.rewardBasedVideo.OnAdClosed -= this.HandleRewardBasedVideoClosed;
        this.rewardBasedVideo.OnAdLoaded -= this.HandleRewardBasedVideoLoaded;
        this.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
        this.rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
        this.rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
        
        // Set before the two requests, because both return without loading while the flag is
        // false.
        isAdInit = true;
        // Request Video , interstitial
        RequestInterstitial();
        this.RequestRewardBasedVideo();
    }

    private AdRequest createAdRequest()
    {
        return new AdRequest.Builder()
            .Build();
    }

    /// <summary>
    /// Hides the banner but keeps the instance, so bannerView stays non-null after ads are removed.
    /// </summary>
    public void RemoveAds()
    {
        if (bannerView != null)
        {
            bannerView.Hide();
        }
    }

    //Banner -------

    public void showBannerAd()
    {
        if (!isAdInit || Manager.Game.IsRemoveAds)
        {
            return;
        }
        // Each call replaces the banner, so the previous native view is destroyed before a new one
        // is created.
        if (this.bannerView != null)
        {
            this.bannerView.Destroy();
        }
        // Create a smart banner at the bottom of the screen.
        this.bannerView = new BannerView(Common.ADMOD_BANNER_ID, AdSize.SmartBanner, AdPosition.Bottom);
        // The load handler is what turns isBannerShow on; without it IsBannerShow would stay
        // false.
        this.bannerView.OnAdLoaded += this.HandleBannerLoaded;

        // Load a banner ad.
        this.bannerView.LoadAd(createAdRequest());
        
    }

    public bool IsBannerShow()
    {
        return isBannerShow;
    }

    public void HandleBannerLoaded(object sender, System.EventArgs args)
    {
        Debug.Log("[ADS] Banner loaded");
        isBannerShow = true;
    }

    //Reward Video -------

    public void RequestRewardBasedVideo()
    {
        if (!isAdInit)
        {
            return;
        }
        Debug.Log("RequestRewardBasedVideo");
        this.rewardBasedVideo.LoadAd(createAdRequest(), Common.ADMOD_VIDEO_ID);
    }


    /// <summary>
    /// Polling also retries: when the video is not loaded, this call starts a load and still
    /// returns false, so readiness shows only on a later call.
    /// </summary>
    public bool IsRewardVideoReady()
    {
        if (isAdInit == true)
        {
            if (this.rewardBasedVideo.IsLoaded() == true)
            {
                Debug.Log("RequestRewardBasedVideo loeaded");
                return true;
            }
            this.RequestRewardBasedVideo();
        }
        Debug.Log("RequestRewardBasedVideo not loaded");
        return false;
    }
    
    public void ShowRewardVideo(OnAdsVideoReward completeCallBack, OnAdsVideoIgnoreReward ignoreCallBack)
    {
        if (isAdInit)
        {
            if (this.rewardBasedVideo.IsLoaded())
            {
                // Cleared before showing, so a close with no rewarded event in between picks the
                // ignore callback.
                isGetBonus = false;
                this.videoRewardCallBack = completeCallBack;
                this.videoRewardIgnoreCallback = ignoreCallBack;

                this.rewardBasedVideo.Show();
            }
        }

    }

    private void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {

        isGetBonus = true;
        Debug.Log("HandleRewardBasedVideoRewarded");

    }

    public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoClosed event received");
        // The next video is requested before the callbacks run, so it starts loading whatever the
        // callbacks do next.
        this.RequestRewardBasedVideo();
        if (isGetBonus == true)
        {
            this.videoRewardCallBack();
            // Cleared after the reward callback so the flag does not carry over into the next
            // view.
            isGetBonus = false;
        }
        else
        {
            this.videoRewardIgnoreCallback();
        }

    }

    public void HandleRewardBasedVideoLoaded(object sender, System.EventArgs args)
    {
        Debug.Log("HandleRewardBasedVideoLoaded event received");
    }

    //Interstitial ------

    public void RequestInterstitial()
    {
        // With ads removed no interstitial is created, and the field keeps whatever instance it
        // already held.
        if (!isAdInit || Manager.Game.IsRemoveAds)
        {
            return;
        }
        // Create an interstitial.
        this.interstitial = new InterstitialAd(Common.ADMOD_INTERSTITIAL);
         // Load an interstitial ad.
        this.interstitial.LoadAd(createAdRequest());
    }

    /// <summary>
    /// The stored callback is run by HandleOnAdClosed when this interstitial closes.
    /// </summary>
    public void SetInterstitialClosedCallBack(OnAdsInterstitial callBack)
    {
        this.interstitial.OnAdClosed += HandleOnAdClosed;
        this.interstitialCallBack = callBack;
    }

    public bool IsInterstitialReady()
    {
        if (!isAdInit || Manager.Game.IsRemoveAds)
        {
            return false;
        }
        if (this.interstitial != null)
        {
            if (interstitial.IsLoaded())
            {
                // Ad is loaded and ready to be displayed
                return true;
            }
            else
            {
                // Ad is not ready
                return false;
            }            
        }
        // Reached only when no interstitial exists yet; it starts a load and reports not ready for
        // now.
        RequestInterstitial();
        return false;
    }

    public void ShowInterstitial()
    {

        if (!isAdInit || Manager.Game.IsRemoveAds)
        {
            return;
        }
        if (this.interstitial != null)
        {
            interstitial.Show();
        }
        // A new interstitial is requested right after the show call, so a fresh instance is
        // loading for the next time.
        RequestInterstitial();
    }

    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print("HandleFailedToReceiveAd event received with message: " + args.Message);
        if (this.interstitialCallBack != null)
        {
            this.interstitialCallBack();
        }
    }

    public void HandleOnAdClosed(object sender, System.EventArgs args)
    {
        MonoBehaviour.print("HandleAdClosed event received");
        if (this.interstitialCallBack != null)
        {
            this.interstitialCallBack();
        }
    }
}
