using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Api;

public class AdsManager : Singleton<AdsManager>
{
    /// <summary>
    /// Static so loaded ads survive when the manager object is recreated.
    /// </summary>
    static InterstitialAd OpenGameInterstitial, GameOverInterstitial;

    static int adShowingCount = 0;

    static BannerView TopBanner;

    static RewardBasedVideoAd RewardedVideoAd;

    string admob_BannerAdId = "ADMOB_BANNER_AD_UNIT_ID";
    string admob_FullAdId = "ADMOB_FULL_AD_UNIT_ID";

    static bool permaDisableAd;

    #region Interstitial & Banner & Video Handlers
    public void RequestGameOpenInterstitial()
    {
        string adUnitId = "ADMOB_GAME_OPEN_INTERSTITIAL_AD_UNIT_ID";

        // The existing ad is kept, so this ad is requested once per app run.
        if (OpenGameInterstitial != null)
        {
            return;
        }

        OpenGameInterstitial = new InterstitialAd(adUnitId);

        AdRequest.Builder builder = new AdRequest.Builder();

        if (permaDisableAd)
        {
            // Sends the player's paid ad-free state as an extra on the request.
            builder.AddExtra("iap_user", "yes");
        }
        else
        {
            builder.AddExtra("iap_user", "no");
        }

        // Load the interstitial with the request.
        OpenGameInterstitial.LoadAd(builder.Build());
    }

    public void RequestGameOverInterstitial()
    {
        if (GameOverInterstitial != null)
        {
            return;
        }

        string adUnitId = "ADMOB_GAME_OVER_INTERSTITIAL_AD_UNIT_ID";
        // Initialize an InterstitialAd.
        GameOverInterstitial = new InterstitialAd(adUnitId);

        // Closing the ad clears the reference so the next request loads a new one.
        GameOverInterstitial.OnAdClosed += (obj, _) =>
        {
            GameOverInterstitial.Destroy();
            GameOverInterstitial = null;
        };

        // Create an empty ad request.
        AdRequest.Builder builder = new AdRequest.Builder();
        // Load the interstitial with the request.
        GameOverInterstitial.LoadAd(builder.Build());
    }

    public void RequestTopBanner()
    {
        string adUnitId = "ADMOB_BANNER_AD_UNIT_ID";

        if (TopBanner != null)
        {
            return;
        }

        TopBanner = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Top);

        // Create an empty ad request.
        AdRequest.Builder builder = new AdRequest.Builder();

        AdRequest request = builder.Build();

        TopBanner.LoadAd(request);
    }
    
    public void RequestRewardedVideo()
    {
        string adID = "ADMOB_REWARDED_VIDEO_AD_UNIT_ID";

        RewardedVideoAd = RewardBasedVideoAd.Instance;
		
		// Create an empty ad request.
		AdRequest.Builder builder = new AdRequest.Builder();

        AdRequest request = builder.Build();
		
		RewardedVideoAd.LoadAd(request, adID);
    }
    #endregion

    void Awake()
    {
        _CheckPermaDisableAds();
        RequestGameOpenInterstitial();
        RequestTopBanner();
        RequestRewardedVideo();
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    void _CheckPermaDisableAds()
    {
        permaDisableAd = CryptoPlayerPrefsX.GetBool(Constants.PPStrings.DisabledAdsPermanently, false);
    }

    public void PermaDisableAds()
    {
        permaDisableAd = true;
        CryptoPlayerPrefsX.SetBool(Constants.PPStrings.DisabledAdsPermanently, permaDisableAd);
    }

    #region Interstitial Ad Handling
    public void AttemptShowGameOverInterstitial()
    {
        Debug.Log("GameOver Interstitial");
        AttemptShowInterstitial(GameOverInterstitial);
    }
    public void AttemptShowReturnMenuInterstitial()
    {
        AttemptShowInterstitial(OpenGameInterstitial);
    }
    /// <summary>
    /// Shows only an ad that has finished loading, and returns whether it was shown.
    /// </summary>
    bool AttemptShowInterstitial(InterstitialAd interstitial)
    {
        if (interstitial != null && interstitial.IsLoaded())
        {
            interstitial.Show();
            return true;
        }

        return false;
    }
    #endregion

    #region Video Ad Handling
    public bool CheckVideoAvailable()
    {
        return RewardedVideoAd.IsLoaded();
    }

    public void AttemptShowRewardedVideo(System.Action handleShowAdResult)
    {
        if (RewardedVideoAd.IsLoaded())
        {
            System.EventHandler<GoogleMobileAds.Api.Reward> rewardHandler = null;

            // The handler removes itself after one reward so later videos do not pay this caller
            // again, then loads the next video.
            rewardHandler = (sender, e) =>
            {
                handleShowAdResult();
                RewardedVideoAd.OnAdRewarded -= rewardHandler;
                RequestRewardedVideo();
            };

            RewardedVideoAd.OnAdRewarded += rewardHandler;

            // The close handler removes itself and, for a video closed before its reward, the reward
            // handler, so a later video pays only its own caller.
            System.EventHandler<System.EventArgs> closeHandler = null;
            closeHandler = (sender, e) =>
            {
                ShadeBlockAll.Instance.DisableShade();
                RewardedVideoAd.OnAdRewarded -= rewardHandler;
                RewardedVideoAd.OnAdClosed -= closeHandler;
            };
            RewardedVideoAd.OnAdClosed += closeHandler;

            RewardedVideoAd.Show();
        }
    }
    #endregion

    #region Banner Ad Handling
    public void ShowBannerAd()
    {
        if (InternetChecker.internetAvailable)
        {
            // The banner is shown only while the internet check passes.
            TopBanner.Show();
        }
    }

    public void DestroyBannerAd()
    {
        TopBanner.Hide();
    }
    #endregion
}
