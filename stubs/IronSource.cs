// Stand-in for the ironSource ads SDK (IronSource.Agent, IronSourceEvents): no ad network. As the
// SDK does, it delivers its events on the next frame, by SendMessage to its "IronSourceEvents"
// object: a load fires ready; a shown interstitial fires opened, show succeeded and closed; a shown
// rewarded video fires opened, started, ended, rewarded and closed.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class IronSourcePlacement { }

public class IronSourceError { }

public static class IronSource
{
    public static readonly IronSourceAgent Agent = new IronSourceAgent();
}

public class IronSourceAgent
{
    internal bool m_interstitialReady;

    /// <summary>Starts the SDK afresh, as a new start of the app does: no handlers, nothing loaded.</summary>
    public void init(string appKey)
    {
        IronSourceEvents.Clear();
        m_interstitialReady = false;
        Console.WriteLine("ironSource: init " + appKey);
    }

    public void validateIntegration() => Console.WriteLine("ironSource: integration valid");

    /// <summary>
    /// Every load here succeeds with onInterstitialAdReady on the next frame. The SDK fires
    /// onInterstitialAdLoadFailed when no ad loads.
    /// </summary>
    public void loadInterstitial() => IronSourceEvents.Post("onInterstitialAdReady");

    public bool isInterstitialReady() => m_interstitialReady;

    public void showInterstitial()
    {
        Console.WriteLine("ironSource: interstitial shown");
        m_interstitialReady = false;
        IronSourceEvents.Post("onInterstitialAdOpened", "onInterstitialAdShowSucceeded", "onInterstitialAdClosed");
    }

    /// <summary>
    /// Fixed at true in this stub. The SDK returns false while no video is loaded.
    /// </summary>
    public bool isRewardedVideoAvailable() => true;

    public void showRewardedVideo(string placementName)
    {
        Console.WriteLine("ironSource: rewarded video shown, " + placementName);
        // Every show here runs through to the reward, and the placement name is only printed. The
        // SDK can fire onRewardedVideoAdShowFailed instead.
        IronSourceEvents.Post("onRewardedVideoAdOpened", "onRewardedVideoAdStarted", "onRewardedVideoAdEnded",
            "onRewardedVideoAdRewarded", "onRewardedVideoAdClosed");
    }
}

public class IronSourceEvents : MonoBehaviour
{
    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action onRewardedVideoAdStartedEvent;
    public static event Action onRewardedVideoAdEndedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;
    public static event Action onInterstitialAdReadyEvent;
    public static event Action<IronSourceError> onInterstitialAdLoadFailedEvent;
    public static event Action onInterstitialAdShowSucceededEvent;
    public static event Action<IronSourceError> onInterstitialAdShowFailedEvent;
    public static event Action onInterstitialAdClickedEvent;
    public static event Action onInterstitialAdOpenedEvent;
    public static event Action onInterstitialAdClosedEvent;

    static IronSourceEvents s_instance;
    readonly List<(int frame, string message)> m_queue = new List<(int, string)>();

    internal static void Clear()
    {
        onRewardedVideoAdOpenedEvent = onRewardedVideoAdClosedEvent = onRewardedVideoAdStartedEvent = onRewardedVideoAdEndedEvent = null;
        onInterstitialAdReadyEvent = onInterstitialAdShowSucceededEvent = onInterstitialAdClickedEvent = null;
        onInterstitialAdOpenedEvent = onInterstitialAdClosedEvent = null;
        onRewardedVideoAdRewardedEvent = null;
        onRewardedVideoAvailabilityChangedEvent = null;
        onRewardedVideoAdShowFailedEvent = onInterstitialAdLoadFailedEvent = onInterstitialAdShowFailedEvent = null;
    }

    internal static void Post(params string[] messages)
    {
        if (s_instance == null)
        {
            s_instance = new GameObject("IronSourceEvents").AddComponent<IronSourceEvents>();
            DontDestroyOnLoad(s_instance);
        }
        s_instance.m_queue.AddRange(messages.Select(m => (Time.frameCount, m)));
    }

    void Update()
    {
        var due = m_queue.Where(e => e.frame < Time.frameCount).ToList();
        m_queue.RemoveAll(due.Contains);
        foreach (var e in due)
            gameObject.SendMessage(e.message);
    }

    void onRewardedVideoAdOpened() => onRewardedVideoAdOpenedEvent?.Invoke();
    void onRewardedVideoAdStarted() => onRewardedVideoAdStartedEvent?.Invoke();
    void onRewardedVideoAdEnded() => onRewardedVideoAdEndedEvent?.Invoke();
    void onRewardedVideoAdRewarded() => onRewardedVideoAdRewardedEvent?.Invoke(new IronSourcePlacement());
    void onRewardedVideoAdClosed() => onRewardedVideoAdClosedEvent?.Invoke();
    void onInterstitialAdOpened() => onInterstitialAdOpenedEvent?.Invoke();
    void onInterstitialAdShowSucceeded() => onInterstitialAdShowSucceededEvent?.Invoke();
    void onInterstitialAdClosed() => onInterstitialAdClosedEvent?.Invoke();

    void onInterstitialAdReady()
    {
        IronSource.Agent.m_interstitialReady = true;
        onInterstitialAdReadyEvent?.Invoke();
    }
}
