/*
 * Covers the branches behind the end-to-end jobs: new-game confirmation, streak scoring and
 * feedback, high-score posting, bonus levels, sound settings, ad fallbacks, leaderboard sign-in
 * and replies to bad commands. Each test arranges prefs or service flags first, then drives the
 * game and reads the scene, prefs and printed lines.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ChartboostSDK;
using GoogleMobileAds.Api;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The branches and error paths that the jobs rest on.</summary>
public class Rules : Session
{
	[Fact]
	public void NewGamePastLevelOneAsksFirstNoKeepsTheProgressAndYesResetsIt()
	{
		PlayerPrefs.SetInt("playerlevel", 4);
		PlayerPrefs.SetInt("score", 30);
		// Past level 1 a new game asks first. No must keep level 4 and score 30, and Yes must
		// reset both.
		Start("wait 1", "tap Title OnClickNewGame");
		Assert.True(Shown("NewGamePopup"));

		Run("tap Title OnClickNo", "wait 1");
		Assert.False(Shown("NewGamePopup"));
		Assert.Contains("NewGamePopup popup_moveout", Printed());
		Assert.Equal((4, 30), (PlayerPrefs.GetInt("playerlevel", 1), PlayerPrefs.GetInt("score", 0)));
		Assert.True(Shown("Title"));

		Run("tap Title OnClickNewGame", "tap Title OnClickYes", "wait 2");
		Assert.Equal((1, 0), (PlayerPrefs.GetInt("playerlevel", 1), PlayerPrefs.GetInt("score", 0)));
		Assert.Equal("Level\n1", Text("GameplayUI/Level"));
	}

	[Fact]
	public void AStoneThatScoredBreaksMoreBottlesForNothingAndKeepsTheStreakAtTheBottom()
	{
		Play();
		Hit();
		var second = UnityEngine.Object.FindObjectsOfType<Bottle>().First(b => !b.isShot);

		// No new swipe is made, so the stone that already scored breaks the second bottle without
		// adding score, then reaches the bottom while the streak stays at 1.
		Run("touch " + second.gameObject.name + "/Center", "touch Bottom");

		Assert.True(second.isShot);
		Assert.Equal((1, 1), (Game.score, Game.hitCount));
		Assert.Empty(GameObject.FindGameObjectsWithTag("Stone"));
	}

	[Fact]
	public void FeedbackIsGoodAtAStreakOfTwoOrThreeNoneAtOneOrFourAndPerfectFromFive()
	{
		Play();
		var seen = new List<string>();
		for (int i = 0; i < 5; i++)
		{
			Hit();
			var feedback = GameObject.Find("Feedback");
			seen.Add(feedback ? feedback.GetComponent<Image>().sprite.name : "none");
			// Waiting 1.1 s lets the previous feedback leave, so each Find sees only the latest
			// hit's image.
			Run("wait 1.1");
		}

		Assert.Equal(new[] { "none", "good", "good", "none", "perfect" }, seen);
	}

	[Fact]
	public void TheHighScoreMovesAndIsPostedOnlyWhenBeaten()
	{
		PlayerPrefs.SetInt("highscore", 3);
		Play();

		Hit();
		Hit();
		// The scores imply each hit adds its streak length. 1 + 2 = 3 only ties the high score, so
		// nothing is saved or posted. The third hit gives 3 + 3 = 6 and posts it.
		Assert.Equal((3, 3), (Game.score, PlayerPrefs.GetInt("highscore", 0)));
		Assert.Empty(PlayGamesPlatform.scores);

		Hit();
		Assert.Equal(6, PlayerPrefs.GetInt("highscore", 0));
		Assert.Equal(6, PlayGamesPlatform.scores[GPGSIds.leaderboard_high_scores]);
	}

	[Fact]
	public void ABonusLevelIsClearedWithNoScoreAndNoStoneIsThrownOnceTimeIsUp()
	{
		PlayerPrefs.SetInt("playerlevel", 5);
		Play();
		Assert.Equal("Target : 0", Text("GameplayUI/Target"));

		Run("wait 61.5", "swipe 300 100 320 400 0.2");
		Assert.True(Shown("TimesUp"));
		Assert.Empty(GameObject.FindGameObjectsWithTag("Stone"));

		Run("wait 2");
		Assert.True(Shown("LevelCleared"));
		// With target 0 the bonus level is cleared without a hit, and level 6 is saved.
		Assert.Equal(6, PlayerPrefs.GetInt("playerlevel", 1));
	}

	[Fact]
	public void ABonusLevelShowsItsBannerAndSwapsABrokenBottleForAWholeOne()
	{
		PlayerPrefs.SetInt("playerlevel", 10);
		Play();
		Assert.True(Shown("BonusLevel"));
		Assert.Equal(GAMEPLAYTYPE.BONUS, Game.bottleSpawner.currentGameplayType);

		Hit();
		// After 2.1 s the broken bottle must be replaced by a whole one, leaving all six slots
		// whole.
		Run("wait 2.1");

		var bottles = UnityEngine.Object.FindObjectsOfType<Bottle>();
		Assert.DoesNotContain(bottles, b => b.isShot);
		Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, bottles.Select(b => b.slotIndex).OrderBy(s => s));
	}

	[Fact]
	public void WithSoundOffNoEffectPlays()
	{
		PlayerPrefs.SetInt("sound", 0);
		Play();

		Run("swipe 300 100 320 400 0.2");

		Assert.DoesNotContain("sound:", Printed());
		Assert.Single(GameObject.FindGameObjectsWithTag("Stone"));
	}

	[Fact]
	public void WithMusicOffTheManagerWakesSilentAndChangeMusicPlaysNothing()
	{
		PlayerPrefs.SetInt("music", 0);
		var managers = new GameObject("Managers");
		// Unity runs Awake when the object becomes active. Keeping it inactive lets
		// musicAudioSource be assigned before AudioManager wakes with music off.
		managers.SetActive(false);
		var audio = managers.AddComponent<AudioManager>();
		audio.musicAudioSource = managers.AddComponent<AudioSource>();
		managers.SetActive(true);
		Assert.Equal(0, audio.musicAudioSource.volume);

		audio.ChangeMusic(1);
		Run("wait 1");

		Assert.DoesNotContain("sound:", Printed());
		Assert.Equal(0, audio.musicAudioSource.volume);
	}

	[Fact]
	public void ARewardedVideoFallsBackToChartboostThenToAToast()
	{
		int completed = 0;
		Start();
		AdsManager.OnCompleteRewardVideo = () => completed++;

		// Unity Ads is not ready, so the request falls back to Chartboost, whose rewarded view
		// completes the callback.
		Run("tap Managers ShowRewarededVideo");
		Assert.Contains("chartboost: rewarded video shown", Printed());
		Assert.Equal(1, completed);

		// Once Chartboost has nothing cached either, only the toast is shown and the completion
		// count stays at 1.
		Chartboost.rewardedVideoCached = false;
		Run("tap Managers ShowRewarededVideo");
		string printed = Printed();
		Assert.Contains("android.widget.Toast.makeText(com.unity3d.player.UnityPlayer.currentActivity, \"Video is not available.Please try after few minutes\", 0).show()", printed);
		Assert.Equal(1, completed);
	}

	[Fact]
	public void AnInterstitialAskedForWhileNoneIsReadyIsShownOnceItLoads()
	{
		Start();
		var ads = AdsManager.getInstance;
		// Reads the private AdMob field through reflection to mark its ad unloaded, so both shows
		// below start with no ad ready.
		var admob = (InterstitialAd)typeof(AdsManager).GetField("Admobinterstitial", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ads);
		admob.loaded = false;
		Chartboost.interstitialCached = false;
		Printed();

		ads.ShowAdmobInterstitial();
		ads.ShowChartboostInterstitial();

		string printed = Printed();
		Assert.Contains("admob: interstitial sample-interstitial-unit shown", printed);
		Assert.Contains("chartboost: interstitial shown", printed);
	}

	[Fact]
	public void LeaderboardsWhileSignedOutSignsInThroughTheDialogInsteadOfShowing()
	{
		// Without consent no sign-in happens at start, so the first tap must open the sign-in
		// dialog and show no board.
		PlayGamesPlatform.consented = false;
		Start();

		Run("tap Title OnClickLeaderboards", "wait 0.5");
		string printed = Printed();
		Assert.Contains("sign-in dialog", printed);
		Assert.DoesNotContain("leaderboard", printed);
		Assert.True(PlayGamesPlatform.Instance.localUser.authenticated);

		Run("tap Title OnClickLeaderboards", "wait 0.5");
		Assert.Contains("leaderboard " + GPGSIds.leaderboard_high_scores, Printed());
	}

	[Fact]
	public void TheStartAnswersAnUnknownCommandOrAMissingArgumentWithOneLineAndGoesOn()
	{
		Start();
		Printed();

		Run("jump", "tap Title", "wait soon", "touch Wall", "tap Title OnClickPrivacyPolicy", "wait 0.5");

		// Each bad command yields one line and the run goes on. TrimEnd drops the final newline,
		// so the split gives exactly these five lines.
		Assert.Equal(new[] { "unknown command: jump", "missing or bad argument: tap Title", "missing or bad argument: wait soon", "no live stone",
			"open url: http://studio.example/privacy-policy.html" }, Printed().TrimEnd().Split('\n'));
	}
}
