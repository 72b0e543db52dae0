/*
 * Runs the game's ads, Google Play Games sign-in and leaderboards, and screenshot sharing from one
 * component. Interstitials come from AdMob and Chartboost, and rewarded video comes from Unity Ads
 * with Chartboost as fallback. Start preloads each ad network and signs in, so later Show calls
 * can usually find an ad ready. When none is ready, a show-on-load flag is set and the matching
 * load or cache callback shows the ad. The SDK event handlers reload or recache after an ad
 * closes, and rewarded outcomes reach other code only through the two static delegates.
 */
using System;
using System.Collections;
using System.IO;
using ChartboostSDK;

using GoogleMobileAds.Api;

using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class AdsManager : MonoBehaviour
{
	public delegate void RewardVideoAction();
	/// <summary>
	/// Static so callers can subscribe without holding the instance; it is raised by a finished
	/// Unity Ads video and by Chartboost's completion event, with a null check at each call site.
	/// </summary>
	public static RewardVideoAction OnCompleteRewardVideo = null;
	/// <summary>
	/// Raised only when a Unity Ads video is skipped; no Chartboost handler here raises it.
	/// </summary>
	public static RewardVideoAction OnCancelRewardVideo = null;

	/// <summary>
	/// AdMob ad unit for the single InterstitialAd built in Start, so it must be set before Start
	/// runs.
	/// </summary>
	public string adUnitId;

	/// <summary>
	/// Passed to AddTestDevice on every AdMob request, including the reloads in the event handlers.
	/// </summary>
	public string TestDevicID;

	public string gameTitle;

	public string socialMessage;

	/// <summary>
	/// Set when ShowAdmobInterstitial finds no loaded ad; HandleOnAdLoaded clears it and shows the
	/// ad as soon as the load finishes.
	/// </summary>
	private bool admobShowOnLoad = false;

	/// <summary>
	/// Same deferred-show role for Chartboost, consumed by didCacheInterstitial.
	/// </summary>
	private bool ChartboostShowOnLoad = false;

	private ShowOptions options;

	/// <summary>
	/// Private and assigned nowhere but Start's empty-to-null check, so Advertisement.Show receives
	/// null here.
	/// </summary>
	private string zoneId;

	
	/// <summary>
	/// Written only by SignInCallback and read by ShowPlayGameLeaderboards;
	/// PostScoreToGooglePlayLeaderboards checks the platform's authenticated state instead.
	/// </summary>
	private bool isSignedInToPlayGames = false;

	/// <summary>
	/// Created once in Start and reused: every load request, including reloads after a close or
	/// failure, goes to this same object.
	/// </summary>
	private InterstitialAd Admobinterstitial;

	static AdsManager _instance = null;


	/// <summary>
	/// Returns the cached instance, else one found in the scene, else a new component on a hidden
	/// GameObject that is not saved; Awake also overwrites the cache, so the instance that wakes
	/// last wins.
	/// </summary>
	public static AdsManager getInstance
	{
		get
		{
			if(!_instance)
			{
				_instance = FindObjectOfType(typeof(AdsManager)) as AdsManager;
				if(_instance == null)
				{
					GameObject container = new GameObject();
					container.hideFlags = HideFlags.HideAndDontSave;
					_instance = container.AddComponent(typeof(AdsManager)) as AdsManager;
				}
			}
			return _instance;
		}
	}

	/// <summary>
	/// Chartboost's events are static, so handlers are attached while enabled and detached in
	/// OnDisable; otherwise a disabled or destroyed manager would still receive callbacks.
	/// </summary>
	private void OnEnable()
	{
		//     // Listen to all impression-related events
		Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
		Chartboost.didDismissInterstitial += didDismissInterstitial;
		Chartboost.didCloseInterstitial += didCloseInterstitial;
		Chartboost.didClickInterstitial += didClickInterstitial;
		Chartboost.didCacheInterstitial += didCacheInterstitial;
		Chartboost.didDisplayInterstitial += didDisplayInterstitial;

		Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
		Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
		Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
		Chartboost.didClickRewardedVideo += didClickRewardedVideo;
		Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
		Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
		Chartboost.didDisplayRewardedVideo += didDisplayRewardedVideo;
		Chartboost.willDisplayVideo += willDisplayVideo;
	}

	private void OnDisable()
	{
		Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
		Chartboost.didDismissInterstitial -= didDismissInterstitial;
		Chartboost.didCloseInterstitial -= didCloseInterstitial;
		Chartboost.didClickInterstitial -= didClickInterstitial;
		Chartboost.didCacheInterstitial -= didCacheInterstitial;
		Chartboost.didDisplayInterstitial -= didDisplayInterstitial;

		Chartboost.didFailToLoadRewardedVideo -= didFailToLoadRewardedVideo;
		Chartboost.didDismissRewardedVideo -= didDismissRewardedVideo;
		Chartboost.didCloseRewardedVideo -= didCloseRewardedVideo;
		Chartboost.didClickRewardedVideo -= didClickRewardedVideo;
		Chartboost.didCacheRewardedVideo -= didCacheRewardedVideo;
		Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
		Chartboost.didDisplayRewardedVideo -= didDisplayRewardedVideo;
		Chartboost.willDisplayVideo -= willDisplayVideo;
	}

	void Awake()
	{
		_instance = this;
	}

	// Use this for initialization
	void Start()
	{
		if(zoneId == "")
		{
			zoneId = null;
		}

		// Handlers are attached before the first LoadAd so that request's loaded or failed event
		// reaches them.
		Admobinterstitial = new InterstitialAd (adUnitId);

		Admobinterstitial.OnAdLoaded += HandleOnAdLoaded;
		Admobinterstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
		Admobinterstitial.OnAdOpening += HandleOnAdOpened;
		Admobinterstitial.OnAdClosed += HandleOnAdClosed;
		Admobinterstitial.OnAdLeavingApplication += HandleOnAdLeavingApplication;

		Admobinterstitial.LoadAd (new AdRequest.Builder ().AddTestDevice (TestDevicID).Build ());

		// Caching both Chartboost formats up front lets the hasInterstitial and hasRewardedVideo
		// checks succeed on the first request.
		Chartboost.cacheInterstitial (CBLocation.Default);
		Chartboost.cacheRewardedVideo (CBLocation.Default);

		// One ShowOptions is reused for every Unity Ads show, routing each result to
		// HandleShowResult.
		options = new ShowOptions ();
		options.resultCallback = HandleShowResult;


		// The platform must be initialized and activated before the sign-in call uses
		// PlayGamesPlatform.Instance.
		InitializePlayGameServices();
		SignInToPlayGamesServices();
	}

	void InitializePlayGameServices()
	{
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
		PlayGamesPlatform.DebugLogEnabled = true;
		PlayGamesPlatform.InitializeInstance(config);

		// Activate the Google Play Games platform
		PlayGamesPlatform.Activate();
	}

	void SignInCallback(bool success)
	{
		// Only this flag gates the leaderboard UI; a failed sign-in leaves it false and the next
		// ShowPlayGameLeaderboards retries sign-in with the login dialog.
		isSignedInToPlayGames = success;
	}

	public void SignInToPlayGamesServices()
	{
		if(!PlayGamesPlatform.Instance.localUser.authenticated)
		{
			// Passing true asks for a silent sign-in with no login dialog; SignInCallback records
			// the outcome.
			PlayGamesPlatform.Instance.Authenticate(SignInCallback, true);
		}
	}

	public void ShowPlayGameLeaderboards()
	{
		if(isSignedInToPlayGames)
		{
			PlayGamesPlatform.Instance.ShowLeaderboardUI(GPGSIds.leaderboard_high_scores);
		}
		else
		{
			// Not silent: a player who never signed in can only do so through the login dialog.
			PlayGamesPlatform.Instance.Authenticate(SignInCallback, false);
		}
	}

	public void PostScoreToGooglePlayLeaderboards(int score)
	{
		// Scores are reported only for an authenticated user, otherwise nothing happens; the
		// ReportScore result is ignored.
		if (PlayGamesPlatform.Instance.localUser.authenticated)
		{
			// Update the leaderboard with a new score
			PlayGamesPlatform.Instance.ReportScore(score, GPGSIds.leaderboard_high_scores, (bool success) => {});
		}
	}



	//Admob

	public void ShowAdmobInterstitial()
	{
		// With no loaded ad, the request is deferred rather than dropped: the flag makes
		// HandleOnAdLoaded show the ad that this load brings.
		if (Admobinterstitial.IsLoaded ()) {
			Admobinterstitial.Show ();
		} else {
			admobShowOnLoad = true;
			Admobinterstitial.LoadAd (new AdRequest.Builder ().AddTestDevice (TestDevicID).Build ());
		}
	}


	public void ShowChartboostInterstitial()
	{
		// Same deferral as AdMob: without a cached ad the flag is set and didCacheInterstitial
		// shows it once caching finishes.
		if(Chartboost.hasInterstitial (CBLocation.Default)) {
			Chartboost.showInterstitial (CBLocation.Default);
		} else {
			ChartboostShowOnLoad = true;
			Chartboost.cacheInterstitial (CBLocation.Default);
		}
	}


	public void ShowRewarededVideo()
	{
		// Unity Ads is tried first, Chartboost rewarded video second, and a toast tells the player
		// when neither has an ad ready.
		if(Advertisement.IsReady())
		{
			Advertisement.Show(zoneId, options);
		}
		else if(Chartboost.hasRewardedVideo (CBLocation.Default))
		{
			Chartboost.showRewardedVideo (CBLocation.Default);
		}
		else
		{
			GameManager.getInstance.showToast.showToastOnUiThread("Video is not available.Please try after few minutes");
		}
	}

	/// <summary>
	/// Finished raises OnCompleteRewardVideo, Skipped raises OnCancelRewardVideo, and Failed falls
	/// back to a cached Chartboost video or the same toast as ShowRewarededVideo.
	/// </summary>
	private void HandleShowResult(ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			Debug.Log("Video completed. User rewarded");
			if(OnCompleteRewardVideo!=null)
			{
				OnCompleteRewardVideo();
			}
			break;
		case ShowResult.Skipped:
			Debug.LogWarning("Video was skipped.");
			if(OnCancelRewardVideo!=null)
			{
				OnCancelRewardVideo();
			}
			break;
		case ShowResult.Failed:
			Debug.LogError("Video failed to show.");
			if(Chartboost.hasRewardedVideo (CBLocation.Default))
			{
				Chartboost.showRewardedVideo (CBLocation.Default);
			}
			else
			{
				GameManager.getInstance.showToast.showToastOnUiThread("Video is not available.Please try after few minutes");
			}
			break;
		}
	}

	//Admob

	#region Admob

	public void HandleOnAdFailedToLoad (object sender, AdFailedToLoadEventArgs args)
	{
		MonoBehaviour.print ("Interstitial Failed to load: " + args.Message);
		// Requests again at once, so a pending admobShowOnLoad can still be met by the next load.
		Admobinterstitial.LoadAd (new AdRequest.Builder ().AddTestDevice (TestDevicID).Build ());

	}

	void HandleOnAdOpened (object sender, EventArgs args)
	{

	}

	void HandleOnAdClosed (object sender, EventArgs args)
	{
		// Starts the next load as soon as the ad closes, so a later ShowAdmobInterstitial finds
		// IsLoaded true instead of deferring.
		Admobinterstitial.LoadAd (new AdRequest.Builder ().AddTestDevice (TestDevicID).Build ());
	}

	void HandleOnAdLeavingApplication (object sender, EventArgs args)
	{

	}

	void HandleOnAdLoaded(object sender, EventArgs args)
	{

		Debug.Log("Admob Ad Loaded");
		// Clearing the flag before Show means a later load will not show a second ad on its own.
		if (admobShowOnLoad) {
			admobShowOnLoad = false;
			Admobinterstitial.Show ();
		}
	}

	#endregion
	//End Admob


	//Chartboost

	#region Chartboost

	void didDisplayInterstitial(CBLocation location) {   }

	void didCacheInterstitial(CBLocation location) {


		// A cache with no pending request just leaves the ad ready for the next hasInterstitial
		// check.
		if(ChartboostShowOnLoad)
		{
			ChartboostShowOnLoad = false;
			Chartboost.showInterstitial (CBLocation.Default);
		}
			

	}

	void didFailToLoadInterstitial(CBLocation location, CBImpressionError error) {  }

	void didDismissInterstitial(CBLocation location) {  }

	void didCloseInterstitial(CBLocation location) {

		// Recaching after close keeps an interstitial ready for the next
		// ShowChartboostInterstitial.
		Chartboost.cacheInterstitial (CBLocation.Default);
	}

	void didClickInterstitial(CBLocation location) {   }

	void didDisplayRewardedVideo (CBLocation location)
	{
		// Recaches as soon as a rewarded video starts showing, and again in didCloseRewardedVideo.
		Chartboost.cacheRewardedVideo (CBLocation.Default);
	}

	void didCacheRewardedVideo (CBLocation location) {   }

	void didFailToLoadRewardedVideo (CBLocation location, CBImpressionError error) {  }

	void didDismissRewardedVideo (CBLocation location) {    }

	void didCloseRewardedVideo (CBLocation location) {

		Chartboost.cacheRewardedVideo (CBLocation.Default);
	}

	void didClickRewardedVideo (CBLocation location) {    }

	/// <summary>
	/// The reward amount Chartboost passes is ignored; completion goes through the same delegate
	/// Unity Ads uses.
	/// </summary>
	void didCompleteRewardedVideo (CBLocation location, int reward){

		if(OnCompleteRewardVideo!=null)
		{
			OnCompleteRewardVideo();
		}
	}

	void willDisplayVideo(CBLocation location) {

	}

	#endregion
	//End Chartboost




	//Event Manager

	public void LogResourceEvent()
	{
	}

	public void LogProgressionEvent()
	{
	}
		
	#region Social
	public void ShareScreenshot()
	{
		// Appends a store link built from Application.identifier to socialMessage before sharing.
		ShareScreenshotWithText(socialMessage+"\n https://play.google.com/store/apps/details?id="+Application.identifier);
	}

	void ShareScreenshotWithText(string text)
	{


		// A timestamped name like "MineRio2024-01-31_14-05-09.png" keeps each capture from
		// overwriting the previous one.
		string screenShotName = "MineRio" + System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss") + ".png";

		string screenShotPath = Application.persistentDataPath + "/" + screenShotName;

		// On Android CaptureScreenshot writes a relative name into persistentDataPath, matching
		// screenShotPath; the file is written at end of frame, so Share waits until it exists.
		ScreenCapture.CaptureScreenshot (screenShotName);


		StartCoroutine(ShareWhenWritten(text, screenShotPath));
	}

	IEnumerator ShareWhenWritten(string text, string screenShotPath)
	{
		// Polls once per frame with no upper limit; it ends only when the file appears or this
		// component's coroutines stop.
		while (!File.Exists(screenShotPath))
			yield return null;
		// The empty string becomes the chooser dialog's title in Share.
		Share(text,screenShotPath,gameTitle, string.Empty);
	}

	void Share(string shareText, string imagePath,string url, string subject = "")
	{
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

		AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
		AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + imagePath);
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);

		intentObject.Call<AndroidJavaObject>("setType", "image/png");
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareText);

		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

		AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, subject);
		currentActivity.Call("startActivity", chooser);

	}
	#endregion
}
