// Stand-in for the IronSource ad network's client (IronSource.Agent and its events). No network:
// it prints what it is asked and raises the events the network raises. A rewarded video reports
// its placement as rewarded; an interstitial is ready after a load.
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Imitates the IronSource client without a network. Each call prints a line unless Debug.quiet is
/// set. Loads and shows raise their events at once, inside the call, so an interstitial is ready
/// straight after loadInterstitial. The real SDK loads and shows ads asynchronously and reports
/// through later callbacks.
/// </summary>
public static class IronSourceAdUnits
{
    public const string REWARDED_VIDEO = "rewardedVideo", INTERSTITIAL = "interstitial", OFFERWALL = "offerwall", BANNER = "banner";
}

public class IronSourceBannerSize
{
    public static readonly IronSourceBannerSize SMART_BANNER = new IronSourceBannerSize();
}

public enum IronSourceBannerPosition { TOP, BOTTOM }

public class IronSourceError
{
    public string description = "";
}

public class IronSourcePlacement
{
    readonly string placementName;
    public IronSourcePlacement(string name) { placementName = name; }
    public string getPlacementName() { return placementName; }
}

public static class IronSourceEvents
{
    public static event Action onBannerAdLoadedEvent, onBannerAdClickedEvent, onBannerAdScreenPresentedEvent, onBannerAdScreenDismissedEvent, onBannerAdLeftApplicationEvent;
    public static event Action<IronSourceError> onBannerAdLoadFailedEvent, onRewardedVideoAdShowFailedEvent, onInterstitialAdLoadFailedEvent, onInterstitialAdShowFailedEvent;
    public static event Action onRewardedVideoAdOpenedEvent, onRewardedVideoAdClosedEvent, onRewardedVideoAdStartedEvent, onRewardedVideoAdEndedEvent;
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action onInterstitialAdReadyEvent, onInterstitialAdShowSucceededEvent, onInterstitialAdClickedEvent, onInterstitialAdOpenedEvent, onInterstitialAdClosedEvent;

    /// <summary>Calls the handlers whose objects still exist.</summary>
    static void Raise(Delegate handlers, params object[] args)
    {
        if (handlers == null) return;
        foreach (Delegate d in handlers.GetInvocationList().Where(d => !(d.Target is UnityEngine.Object o) || o))
            EngineLoop.Guard(() => d.DynamicInvoke(args));
    }

    internal static void BannerLoaded() { Raise(onBannerAdLoadedEvent); }
    internal static void RewardedVideo(string placement)
    {
        Raise(onRewardedVideoAdOpenedEvent);
        Raise(onRewardedVideoAdStartedEvent);
        Raise(onRewardedVideoAdEndedEvent);
        Raise(onRewardedVideoAdRewardedEvent, new IronSourcePlacement(placement));
        Raise(onRewardedVideoAdClosedEvent);
    }
    internal static void InterstitialReady() { Raise(onInterstitialAdReadyEvent); }
    internal static void InterstitialShown() { Raise(onInterstitialAdOpenedEvent); Raise(onInterstitialAdShowSucceededEvent); Raise(onInterstitialAdClosedEvent); }
    internal static void InterstitialFailed() { Raise(onInterstitialAdShowFailedEvent, new IronSourceError { description = "no interstitial loaded" }); }
}

public class IronSource
{
    public static readonly IronSource Agent = new IronSource();
    bool interstitialReady;
    public bool consent { get; private set; }
    public int interstitialsShown { get; private set; }

    static void Say(string what) { if (!UnityEngine.Debug.quiet) Console.WriteLine("[ads] " + what); }

    /// <summary>
    /// appKey is ignored here, unlike the real client, which starts its session with it.
    /// </summary>
    public void init(string appKey, string[] adUnits) { Say("init " + string.Join(",", adUnits)); }
    public void validateIntegration() { Say("validate integration"); }
    public void onApplicationPause(bool paused) { Say("application pause " + paused); }
    public void setConsent(bool consent) { this.consent = consent; Say("consent " + consent); }
    public void loadBanner(IronSourceBannerSize size, IronSourceBannerPosition position) { Say("load banner " + position); IronSourceEvents.BannerLoaded(); }
    public void displayBanner() { Say("display banner"); }
    public void hideBanner() { Say("hide banner"); }
    public void destroyBanner() { Say("destroy banner"); }
    /// <summary>
    /// There is no availability check and the video is always rewarded; the real client reports a
    /// show failure when no video is available.
    /// </summary>
    public void showRewardedVideo(string placementName) { Say("rewarded video " + placementName); IronSourceEvents.RewardedVideo(placementName); }
    public void loadInterstitial() { Say("load interstitial"); interstitialReady = true; IronSourceEvents.InterstitialReady(); }
    public bool isInterstitialReady() { return interstitialReady; }

    public void showInterstitial()
    {
        Say("show interstitial");
        if (!interstitialReady) { IronSourceEvents.InterstitialFailed(); return; }
        interstitialReady = false;
        interstitialsShown++;
        IronSourceEvents.InterstitialShown();
    }
}
