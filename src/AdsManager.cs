using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;

/// <summary>
/// Wraps the IronSource SDK and a legacy Unity Ads path. Every SDK call is skipped in the Editor,
/// where rewards are granted straight away instead.
/// </summary>
public class AdsManager : MonoBehaviour {
	public GameManager  gameManager;
	public GameplayManager gameplayManager;
	private string IRONSRC_APP_KEY = "YOUR_IRONSOURCE_APP_KEY";
	
	/// <summary>
	/// Forwards pause and resume to the SDK so ad state follows the app lifecycle.
	/// </summary>
	void OnApplicationPause(bool isPaused) {
		if(!Application.isEditor) {
			IronSource.Agent.onApplicationPause(isPaused);
		}
	}

	public void Awake() {
		if(!Application.isEditor) {
			// Init runs in Awake so the SDK is set up before Start subscribes to its events.
			IronSource.Agent.init (IRONSRC_APP_KEY, new string[] {IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.INTERSTITIAL, IronSourceAdUnits.OFFERWALL, IronSourceAdUnits.BANNER});
		
			IronSource.Agent.validateIntegration ();
		}
	}

	/// <summary>
	/// The handler list here must match the one in OnDestroy, or handlers stay attached after this
	/// object is destroyed.
	/// </summary>
	public void Start() { 
		if(!Application.isEditor) {
			IronSourceEvents.onBannerAdLoadedEvent += BannerAdLoadedEvent;
			IronSourceEvents.onBannerAdLoadFailedEvent += BannerAdLoadFailedEvent;
			IronSourceEvents.onBannerAdClickedEvent += BannerAdClickedEvent;
			IronSourceEvents.onBannerAdScreenPresentedEvent += BannerAdScreenPresentedEvent;
			IronSourceEvents.onBannerAdScreenDismissedEvent += BannerAdScreenDismissedEvent;
			IronSourceEvents.onBannerAdLeftApplicationEvent += BannerAdLeftApplicationEvent;

			IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
			IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
			IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
			IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
			IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
			IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
			IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;

			IronSourceEvents.onInterstitialAdReadyEvent += InterstitialAdReadyEvent;
			IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialAdLoadFailedEvent;
			IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialAdShowSucceededEvent;
			IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialAdShowFailedEvent;
			IronSourceEvents.onInterstitialAdClickedEvent += InterstitialAdClickedEvent;
			IronSourceEvents.onInterstitialAdOpenedEvent += InterstitialAdOpenedEvent;
			IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;
		}
    }

	void OnDestroy() {
		if(!Application.isEditor) {
			IronSourceEvents.onBannerAdLoadedEvent -= BannerAdLoadedEvent;
			IronSourceEvents.onBannerAdLoadFailedEvent -= BannerAdLoadFailedEvent;
			IronSourceEvents.onBannerAdClickedEvent -= BannerAdClickedEvent;
			IronSourceEvents.onBannerAdScreenPresentedEvent -= BannerAdScreenPresentedEvent;
			IronSourceEvents.onBannerAdScreenDismissedEvent -= BannerAdScreenDismissedEvent;
			IronSourceEvents.onBannerAdLeftApplicationEvent -= BannerAdLeftApplicationEvent;

			IronSourceEvents.onRewardedVideoAdOpenedEvent -= RewardedVideoAdOpenedEvent;
			IronSourceEvents.onRewardedVideoAdClosedEvent -= RewardedVideoAdClosedEvent;
			IronSourceEvents.onRewardedVideoAvailabilityChangedEvent -= RewardedVideoAvailabilityChangedEvent;
			IronSourceEvents.onRewardedVideoAdStartedEvent -= RewardedVideoAdStartedEvent;
			IronSourceEvents.onRewardedVideoAdEndedEvent -= RewardedVideoAdEndedEvent;
			IronSourceEvents.onRewardedVideoAdRewardedEvent -= RewardedVideoAdRewardedEvent;
			IronSourceEvents.onRewardedVideoAdShowFailedEvent -= RewardedVideoAdShowFailedEvent;

			IronSourceEvents.onInterstitialAdReadyEvent -= InterstitialAdReadyEvent;
			IronSourceEvents.onInterstitialAdLoadFailedEvent -= InterstitialAdLoadFailedEvent;
			IronSourceEvents.onInterstitialAdShowSucceededEvent -= InterstitialAdShowSucceededEvent;
			IronSourceEvents.onInterstitialAdShowFailedEvent -= InterstitialAdShowFailedEvent;
			IronSourceEvents.onInterstitialAdClickedEvent -= InterstitialAdClickedEvent;
			IronSourceEvents.onInterstitialAdOpenedEvent -= InterstitialAdOpenedEvent;
			IronSourceEvents.onInterstitialAdClosedEvent -= InterstitialAdClosedEvent;
		}
	}

    public void LoadIronSrcBanner() {
    	//load banner ad, then display it
		if(!Application.isEditor) {
			// Display is requested right after the load request, without waiting for
			// BannerAdLoadedEvent.
			IronSource.Agent.loadBanner(IronSourceBannerSize.SMART_BANNER, IronSourceBannerPosition.BOTTOM);
			ShowIronSrcBanner();
		}
	}

	public void HideIronSrcBanner() {
		if(!Application.isEditor) {
			IronSource.Agent.hideBanner();
		}
	}

	public void ShowIronSrcBanner() {
		if(!Application.isEditor) {
			IronSource.Agent.displayBanner ();
		}
	}

	public void DestroyIronSrcBanner() {
		if(!Application.isEditor) {
			IronSource.Agent.destroyBanner ();
		}
	}

	//Invoked once the banner has loaded
	void BannerAdLoadedEvent() {}
	//Invoked when the banner loading process has failed.
	void BannerAdLoadFailedEvent(IronSourceError error) {}
	//Invoked when end user clicks on the banner ad
	void BannerAdClickedEvent() {}
	//Notifies the presentation of a full screen content following user click
	void BannerAdScreenPresentedEvent() {}
	//Notifies the presented screen has been dismissed
	void BannerAdScreenDismissedEvent() {}
	//Invoked when the user leaves the app
	void BannerAdLeftApplicationEvent() {}


//SHOW ADS FUNCTIONS


	public void ShowVideoToGetExtraLife() {
		// In the Editor the reward is granted at once, with no ad shown.
		if(Application.isEditor) {
		    GetExtraLife();
		}
		else {
			// The placement name must match a branch in RewardedVideoAdRewardedEvent, or no reward
			// is given.
			IronSource.Agent.showRewardedVideo("Extra_life");//ID as defined in LevelPlay dashboard
		}
	}

	public void ShowVideoToSkipLevel() {
		if(Application.isEditor) {
		    SkipLevel();
		}
		else {
			IronSource.Agent.showRewardedVideo("Skip_level");//ID as defined in LevelPlay dashboard
		}
	}

	public void ShowVideoToEarnCoins() {
		if(SceneManager.GetActiveScene().name == "Title") {
			//stop music in Title Menu, since the music manager doesn't stop it
			TitleBackgroundMusic titleBackgroundMusic = GameObject.FindObjectOfType<TitleBackgroundMusic>();
			// This needs a TitleBackgroundMusic object in the Title scene. GetCoins resumes the
			// music.
			titleBackgroundMusic.PauseMusic();
		}
		// In the Editor GetCoins runs straight away, so the music is resumed in the same call.
		if(Application.isEditor) {
		    GetCoins();
		}
		else {
			IronSource.Agent.showRewardedVideo("Get_coins");//ID as defined in LevelPlay dashboard
		}
	}

	//Invoked when the rewarded video ad view has opened.
	void RewardedVideoAdOpenedEvent() {}
	//Notifies the container that the rewarded video ad view is about to be dismissed.
	void RewardedVideoAdClosedEvent() {}
	//Invoked when there is a change in the ad availability status.
	//@param available - value will change to YES when rewarded videos are available. Value will change to NO when no videos are available.
	void RewardedVideoAvailabilityChangedEvent(bool available) {
		bool rewardedVideoAvailability = available;
	}
	//Invoked when the rewarded video has started playing
	void RewardedVideoAdStartedEvent() {}
	//Invoked when the Rewarded Video has finished
	void RewardedVideoAdEndedEvent() {}
	//Invoked when a Rewarded Video did attmpted to show but it has failed.
	void RewardedVideoAdShowFailedEvent(IronSourceError error) {}

	//Invoked when the user should be rewarded for the video ad
	void RewardedVideoAdRewardedEvent(IronSourcePlacement placement) {
		//when on ad is ready and is viewed
		if(placement.getPlacementName() == "Skip_level") {
			SkipLevel();
		}
		else if(placement.getPlacementName() == "Get_coins") {
			GetCoins();
		}
		else if(placement.getPlacementName() == "Extra_life") {
			GetExtraLife();
		}
	}


	//rewards granted after Ironsource rewarded video ads
	public void SkipLevel() {
		// The managers are looked up on every call rather than taken from the inspector fields.
		gameManager = GameObject.FindObjectOfType<GameManager>();
		gameplayManager = GameObject.FindObjectOfType<GameplayManager>();

		gameManager.HideWatchAdCanvas();
		gameplayManager.SkipLevel();
	}

	/// <summary>
	/// Uses the existing gameManager field without a lookup, unlike the other rewards.
	/// </summary>
	public void GetCoins() {
		gameManager.AddCoins(25);
		if(SceneManager.GetActiveScene().name == "Title") {
			TitleBackgroundMusic titleBackgroundMusic = GameObject.FindObjectOfType<TitleBackgroundMusic>();
			titleBackgroundMusic.UnpauseMusic();
		}
	}

	public void GetExtraLife() {
		gameManager = GameObject.FindObjectOfType<GameManager>();
		gameplayManager = GameObject.FindObjectOfType<GameplayManager>();

		// The extra life is added before the level is skipped, and the canvas hides without a
		// death being counted.
		gameplayManager.IncreaseArcadeLives();

		gameplayManager.SkipLevel();
		gameManager.ResumeMusic();
		gameManager.HideArcadeModeExtraLifeCanvasWithoutDying();
	}

	public void LoadInterstitialVideo() {
		if(!Application.isEditor) {
			IronSource.Agent.loadInterstitial();
		}
	}

	public void ShowInterstitialVideo() {
		if(!Application.isEditor) {
			// If no interstitial is ready, nothing is shown and no new load is started.
			if(IronSource.Agent.isInterstitialReady()) {
				IronSource.Agent.showInterstitial();
			}
		}
	}

	//Invoked when the interstitial ad failed to load.
	void InterstitialAdLoadFailedEvent(IronSourceError error) {}
	//Invoked when the interstitial was shown
	void InterstitialAdShowSucceededEvent() {}
	//Invoked when Interstitial Ad Unit failed to show.
	void InterstitialAdShowFailedEvent(IronSourceError error) {}
	//Invoked when end user clicked on the interstitial ad
	void InterstitialAdClickedEvent() {}
	//Invoked when the interstitial ad closed and the user goes back to the application screen.
	void InterstitialAdClosedEvent() {
		// This event fires on every close of an interstitial.
		AnalyticsEvent.Custom("quit_during_interstitial");
	}
	//Invoked when the ad is ready to be shown after load function was called
	void InterstitialAdReadyEvent() {}
	//Notifies the presentation of a full screen content following user click
	void InterstitialAdOpenedEvent() {}

	#region UNITY ADS
	// Show a default Unity ad, if one is ready
	public void ShowDefaultAd() {
		// If no ad is ready it returns without showing anything or granting a reward.
		if (!Advertisement.IsReady()) {
			Debug.Log("Ads not ready for default placement");
			return;
		}
		Advertisement.Show();
	}

	// Show a rewarded video to skip the level
	public void ShowRewardedAdTrainingMode () {
		// This routes to the IronSource placement, not to Unity Ads.
		ShowVideoToSkipLevel();
	}

	void HandleShowResultTrainingMode (ShowResult result) {
		gameManager = GameObject.FindObjectOfType<GameManager>();
		gameplayManager = GameObject.FindObjectOfType<GameplayManager>();

		// Only Finished grants the reward. Skipped and Failed just log.
		switch (result) {
			case ShowResult.Finished:
				AE_AdFinished("skip_level");
				gameManager.HideWatchAdCanvas();
				gameplayManager.SkipLevel();
				break;
			case ShowResult.Skipped:
				AE_AdStopped("skip_level");
				Debug.Log("The ad was skipped before reaching the end.");
				break;
			case ShowResult.Failed:
				Debug.LogError("The ad failed to be shown.");
				break;
		}
	}

	public void ShowRewardedAdArcadeMode () {
		ShowVideoToEarnCoins();
	}

	void HandleShowResultArcadeMode (ShowResult result) {
		gameManager = GameObject.FindObjectOfType<GameManager>();
		switch (result) {
			case ShowResult.Finished:
				AE_AdFinished("arcade_mode");
				gameManager.AddCoins(25);
				break;
			case ShowResult.Skipped:
				AE_AdStopped("arcade_mode");
				Debug.Log("The ad was skipped before reaching the end.");
				break;
			case ShowResult.Failed:
				Debug.LogError("The ad failed to be shown.");
				break;
		}
		// Music is resumed whatever the result, to undo the pause in ShowVideoToEarnCoins.
		if(SceneManager.GetActiveScene().name == "Title") {
			TitleBackgroundMusic titleBackgroundMusic = GameObject.FindObjectOfType<TitleBackgroundMusic>();
			titleBackgroundMusic.UnpauseMusic();
		}
	}

	// Ads analytics
	private void AE_AdStarted(string str)
	{
	    AnalyticsEvent.Custom("ad_video_started_" + str);
	}

	private void AE_AdFinished(string str)
	{
	    AnalyticsEvent.Custom("ad_video_finished_" + str);
	}

	private void AE_AdStopped(string str)
	{
	    AnalyticsEvent.Custom("ad_video_stopped_" + str);
	}
	#endregion
}
