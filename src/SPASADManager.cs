using UnityEngine;
using GoogleMobileAds.Api;
using System;
using PelbeLor.Library.Unity;
/// <summary>
/// Singleton wrapping ironSource rewarded video and interstitials plus the AdMob bottom banner.
/// </summary>
public class SPASADManager : TMonoSingleton<SPASADManager> {
    private bool m_isUseAD = false;
    private string bottomBannerUnitId;
    private BannerView bottomBannerView;

    private Action<bool> rewardAction;
    private bool isRewardGet = false;
    private bool isClose = false;

    public bool IsUseAd { 
        get { 
            return m_isUseAD; 
        } 
    }

    /// <summary>
    /// appID is assigned just before the null check, so that check never returns early and ads are
    /// always enabled.
    /// </summary>
    public override void Initialize()
    {
        string appID = null;
        appID = "YOUR_IRONSOURCE_APP_KEY";

        if (appID == null)
        {
            return;
        }

        m_isUseAD = true;
        IronSource.Agent.init(appID);
        IronSource.Agent.validateIntegration();
    }



    /// <summary>
    /// Does nothing unless Initialize enabled ads. Each call adds the handlers again, so calling it
    /// twice makes every event fire twice.
    /// </summary>
    public void InitAD()
    {
        if(!m_isUseAD)
        {
            return;
        }

        //Add Rewarded Video Events
        IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent +=RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;

        // Add Interstitial Events
        IronSourceEvents.onInterstitialAdReadyEvent += InterstitialAdReadyEvent;
        IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialAdLoadFailedEvent;
        IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialAdShowSucceededEvent;
        IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialAdShowFailedEvent;
        IronSourceEvents.onInterstitialAdClickedEvent += InterstitialAdClickedEvent;
        IronSourceEvents.onInterstitialAdOpenedEvent += InterstitialAdOpenedEvent;
        IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;

        // init interstitial
        InitInterstitial();

        string appID = "YOUR_ADMOB_APP_ID";
        MobileAds.Initialize(appID);
    }

    public void InitBanner()
    {
        if (!m_isUseAD)
        {
            return;
        }

        bottomBannerUnitId = "YOUR_ADMOB_BANNER_UNIT_ID";
    }

    public void HideBottomBanner()
    {
        if(bottomBannerView != null)
            bottomBannerView.Destroy();
        bottomBannerView = null;
    }

    /// <summary>
    /// Needs InitBanner first, otherwise the unit id is null. An earlier view is destroyed first.
    /// </summary>
    public void ShowBottomBanner()
    {
        HideBottomBanner();
        bottomBannerView = new BannerView(bottomBannerUnitId, AdSize.Banner, AdPosition.Bottom);
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the banner with the request.
        bottomBannerView.LoadAd(request);
    }

    #region Rewarded Video Events
    void RewardedVideoAdOpenedEvent()
    {
    }

    //Invoked when the RewardedVideo ad view has closed.
    //Your activity will now regain its focus.
    void RewardedVideoAdClosedEvent()
    {
        Debug.LogError("isClose");
        if(isRewardGet)
        {
            Debug.LogError("isClose isRewardGet");
            if (rewardAction != null)
            {
                rewardAction(isRewardGet);
                isRewardGet = false;
            }
        }
        else
        {
            // Closed with no reward yet: remember it so a later reward event of this video still
            // calls back.
            isClose = true;
        }
    }

    //Invoked when there is a change in the ad availability status.
    //@param - available - value will change to true when rewarded videos are available. 
    //You can then show the video by calling showRewardedVideo().
    //Value will change to false when no videos are available.
    void RewardedVideoAvailabilityChangedEvent(bool available)
    {
    }

    void RewardedVideoAdStartedEvent()
    {
    }

    void RewardedVideoAdEndedEvent()
    {
    }

    //Invoked when the user completed the video and should be rewarded. 
    //If using server-to-server callbacks you may ignore this events and wait for the callback from the ironSource server.
    //@param - placement - the Placement the user completed a video from.
    void RewardedVideoAdRewardedEvent(IronSourcePlacement placement)
    {
        // A reward after the close calls back at once. A reward before the close waits for the
        // close event.
        isRewardGet = true;
        Debug.LogError("isRewardGet " + isRewardGet);
        if (isClose)
        {
            if (rewardAction != null)
            {
                rewardAction(isRewardGet);
                // rewardAction is kept after use, so a later video without a new callback would
                // reuse it.
                isRewardGet = false;
            }
            isClose = false;
        }
    }

    //Invoked when the RewardedVideo failed to show
    //@param description - string - contains information about the failure.
    void RewardedVideoAdShowFailedEvent(IronSourceError error)
    {
    }
#endregion

#region Interstitial Events
    void InterstitialAdLoadFailedEvent(IronSourceError error)
    {
    }

    //Invoked right before the Interstitial screen is about to open.
    void InterstitialAdShowSucceededEvent()
    {
    }

    //Invoked when the ad fails to show.
    void InterstitialAdShowFailedEvent(IronSourceError error)
    {
    }

    void InterstitialAdClickedEvent()
    {
    }

    //Invoked when the interstitial ad closed and the user goes back to the application screen.
    void InterstitialAdClosedEvent()
    {
        UIManager.Instance.IsGame = true;
        InitInterstitial();
    }

    void InterstitialAdReadyEvent()
    {
        // Shows an interstitial that was asked for while none was loaded.
        if (isForceInterstitial)
        {
            isForceInterstitial = false;
            ShowInterstitial();
        }
    }
    
    //Invoked when the Interstitial Ad Unit has opened
    void InterstitialAdOpenedEvent()
    {
    }

#endregion

    #region Advertisements Logic
    public void InitInterstitial()
    {
        if (!IronSource.Agent.isInterstitialReady())
        {
            IronSource.Agent.loadInterstitial();
        }
    }

    /// <summary>
    /// When no video is available nothing happens and the callback is never called.
    /// </summary>
    public void ShowRewardVideo(Action<bool> callBack)
    {
        if (IronSource.Agent.isRewardedVideoAvailable())
        {
            IronSource.Agent.showRewardedVideo("DefaultRewardedVideo");
            // The callback is stored after the show call; an event that arrives during that call
            // would find the previous callback.
            rewardAction = callBack;
            isClose = false;
        }
        return;
    }
    bool isForceInterstitial = false;
    /// <summary>
    /// If nothing is loaded, flags the request and loads one; InterstitialAdReadyEvent then shows
    /// it.
    /// </summary>
    public void ShowInterstitial()
    {
        if (IronSource.Agent.isInterstitialReady())
        {
            IronSource.Agent.showInterstitial();
        }
        else
        {
            isForceInterstitial = true;
            IronSource.Agent.loadInterstitial();
        }
    }
    #endregion
}
