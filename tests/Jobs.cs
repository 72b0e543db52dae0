/*
 * Drives the game end to end through Session's command strings and checks scene objects by path,
 * saved PlayerPrefs, service state and the lines printed to the redirected console. Prefs are set
 * before Start or Play so the loaded scene reads them. A bare Printed() call empties the buffer,
 * so later checks see only newer output. The last test runs the program twice as separate
 * processes that share one save folder.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

/// <summary>One short session for each job of the game.</summary>
public class Jobs : Session
{
	[Fact]
	public void TitleScreenOpensWithItsHighScoreAndAnInterstitialThenBringsTheButtonsBack()
	{
		PlayerPrefs.SetInt("highscore", 42);
		Start();

		Assert.Equal("High Score\n42", Text("Title/HighScore"));
		Assert.Equal(1, AudioManager.getInstance.musicAudioSource.volume);
		Assert.False(Shown("NewGamePopup") || Shown("Gameplay") || Shown("GameplayUI") || Shown("Continue"));
		Assert.Contains("chartboost: interstitial shown", Printed());
		// Together these waits require Continue to appear between 0.45 and 0.55 s after loading,
		// with NewGame still absent then and PrivacyPolicy present by 0.95 s.
		Run("wait 0.45");
		Assert.False(Shown("Continue"));
		Run("wait 0.1");
		Assert.True(Shown("Continue"));
		Assert.False(Shown("NewGame"));
		Run("wait 0.4");
		Assert.True(Shown("PrivacyPolicy"));
	}

	[Fact]
	public void ContinueMovesTheButtonsOutInReverseAndPlaysTheSavedLevel()
	{
		PlayerPrefs.SetInt("playerlevel", 3);
		PlayerPrefs.SetInt("score", 50);
		Start("wait 1");
		// Discards the startup output so the order check below sees only lines printed after the
		// Continue tap.
		Printed();

		Run("tap Title OnClickContinue", "wait 2");

		string printed = Printed();
		// PrivacyPolicy must leave first, the reverse of the order in which the title brings the
		// buttons in.
		Assert.True(printed.IndexOf("PrivacyPolicy moveOut") < printed.IndexOf("Continue moveOut"));
		Assert.False(Shown("Title"));
		Assert.Equal("Level\n3", Text("GameplayUI/Level"));
		Assert.Equal("Score : 50", Text("GameplayUI/Score"));
		Assert.True(Shown("Gameplay"));
	}

	[Fact]
	public void NewGameAtLevelOneResetsTheScoreAndPlays()
	{
		PlayerPrefs.SetInt("score", 7);
		Start("wait 1", "tap Title OnClickNewGame", "wait 2");

		// The default of -1 keeps a missing key from passing as a reset score.
		Assert.Equal(0, PlayerPrefs.GetInt("score", -1));
		Assert.Equal("Score : 0", Text("GameplayUI/Score"));
		Assert.Equal("Level\n1", Text("GameplayUI/Level"));
	}

	[Fact]
	public void ALevelStartsWithItsTextsAFullBarMutedMusicAndDistinctBottlesOneByOne()
	{
		PlayerPrefs.SetInt("playerlevel", 2);
		PlayerPrefs.SetInt("score", 10);
		Start("wait 1", "tap Title OnClickContinue", "wait 1.3");

		Assert.Equal("Level\n2", Text("GameplayUI/Level"));
		Assert.Equal("Score : 10", Text("GameplayUI/Score"));
		Assert.Equal("Target : 50", Text("GameplayUI/Target"));
		Assert.Equal(1, GameObject.Find("TimerBar").GetComponent<Image>().fillAmount);
		Assert.False(Shown("BonusLevel"));
		Assert.Equal(GAMEPLAYTYPE.CASUAL, Game.bottleSpawner.currentGameplayType);
		Assert.Equal(0, AudioManager.getInstance.musicAudioSource.volume);
		Assert.Contains("sound: Respawn", Printed());
		// At 1.3 s after the tap the bottles are still arriving. A second later the sorted slots
		// must be exactly 0 to 5, so no slot is filled twice.
		Assert.InRange(UnityEngine.Object.FindObjectsOfType<Bottle>().Length, 1, 5);
		Run("wait 1");
		var bottles = UnityEngine.Object.FindObjectsOfType<Bottle>();
		Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, bottles.Select(b => b.slotIndex).OrderBy(s => s));
	}

	[Fact]
	public void ASwipeThrowsAStoneWithTheNextIdAndTheSwipesVelocity()
	{
		Play();

		Run("swipe 300 100 320 400 0.2");

		var stone = GameObject.FindGameObjectsWithTag("Stone").Single();
		Assert.Equal(1, stone.GetComponent<Stone>().stoneID);
		Assert.Equal("(-1.00, 6.60, 10.00)", stone.GetComponent<Rigidbody>().velocity.ToString());
		Assert.Contains("sound: Swipe", Printed());

		// With a longer frame the same swipe must give the same velocity, so the throw does not
		// depend on frame length.
		EngineLoop.frameLength = 0.05f;
		Run("swipe 300 100 320 400 0.2");
		stone = GameObject.FindGameObjectsWithTag("Stone").Last();
		Assert.Equal("(-1.00, 6.60, 10.00)", stone.GetComponent<Rigidbody>().velocity.ToString());
	}

	[Fact]
	public void ACenterHitBreaksTheBottleScoresTheStreakAndASideHitTiltsIt()
	{
		Play();

		var bottle = Hit();

		Assert.True(bottle.isShot);
		Assert.True(bottle.brokenState.activeSelf && !bottle.normalState.activeSelf);
		Assert.Equal("1", GameObject.Find("BottlePoint" + bottle.slotIndex + "/FirstDigit").GetComponent<Image>().sprite.name);
		// One center hit puts streak, score and high score at 1 together, and the new high score
		// is posted to the leaderboard.
		Assert.Equal((1, 1, 1), (Game.hitCount, PlayerPrefs.GetInt("score", 0), PlayerPrefs.GetInt("highscore", 0)));
		Assert.Equal("Score : 1", Text("GameplayUI/Score"));
		Assert.Equal(1, PlayGamesPlatform.scores[GPGSIds.leaderboard_high_scores]);
		Assert.Contains("sound: BottleBreak", Printed());
		Run("wait 1.1");
		Assert.False(Shown("FirstDigit"));

		var whole = UnityEngine.Object.FindObjectsOfType<Bottle>().First(b => !b.isShot).gameObject.name;
		Run("swipe 300 100 320 400 0.2", "touch " + whole + "/Left", "touch " + whole + "/Right");
		// Touching the left side prints tilt_right and touching the right side prints tilt_left,
		// with the side-hit sound between them.
		Assert.Contains(whole + " tilt_right\nsound: BottleSideHit\nanimation: " + whole + " tilt_left", Printed());
	}

	[Fact]
	public void AWallTurnsGravityOnAndTheBottomDestroysAStoneThatMissedAndEndsTheStreak()
	{
		Play();
		Hit();

		Run("swipe 300 100 320 400 0.2", "touch Wall");
		var stone = GameObject.FindGameObjectsWithTag("Stone").Last();
		Assert.True(stone.GetComponent<Rigidbody>().useGravity);
		Run("touch Bottom");

		// A destroyed GameObject converts to false. The stone that scored in Hit never touched the
		// bottom, so it stays as the single tagged one.
		Assert.False(stone);
		Assert.Single(GameObject.FindGameObjectsWithTag("Stone"));
		// The miss resets the streak from 1 to 0.
		Assert.Equal(0, Game.hitCount);
	}

	[Fact]
	public void SixBreaksInACasualLevelRespawnTheWholeSet()
	{
		Play();
		for (int i = 0; i < 6; i++)
			Hit();
		// Clears the output of the six hits, so the respawn sound below comes from refilling the
		// emptied set.
		Printed();

		Run("wait 1.7");

		Assert.Contains("sound: Respawn", Printed());
		Assert.Equal(6, UnityEngine.Object.FindObjectsOfType<Bottle>().Count(b => !b.isShot));
	}

	[Fact]
	public void WhenTimeRunsOutAtTheTargetTheLevelIsClearedAndNextPlaysTheNextLevel()
	{
		Play();
		for (int i = 0; i < 6; i++)
			Hit();

		Run("wait 59");
		Assert.True(Shown("TimesUp"));
		// The bar only has to reach empty to five decimal places.
		Assert.Equal(0, GameObject.Find("TimerBar").GetComponent<Image>().fillAmount, 5);
		Assert.False(Shown("LevelCleared"));
		Run("wait 2");
		Assert.True(Shown("LevelCleared"));
		Assert.False(Shown("TimesUp"));
		// The next level is saved by the time the cleared popup shows, before Next is tapped.
		Assert.Equal(2, PlayerPrefs.GetInt("playerlevel", 1));

		Run("tap LevelCleared OnClickNext", "wait 2");
		Assert.Contains("LevelCleared levelpopup_moveout", Printed());
		Assert.False(Shown("Popups"));
		Assert.Equal("Level\n2", Text("GameplayUI/Level"));
	}

	[Fact]
	public void TheLevelPopupShowsTheScoresAndAnAdAndRetryAndBackLeaveIt()
	{
		PlayerPrefs.SetInt("highscore", 30);
		Play();
		// With no hit, waiting out the level fails it.
		Run("wait 63");

		Assert.Equal("Score : 0\n\nHigh Score : 30", Text("LevelFailed/Details"));
		Assert.Equal(1, PlayerPrefs.GetInt("playerlevel", 1));
		Assert.Equal(1, AudioManager.getInstance.musicAudioSource.volume);
		Assert.Contains("admob: interstitial sample-interstitial-unit shown", Printed());
		Run("tap LevelFailed OnClickRetry", "wait 2");
		Assert.False(Shown("Popups"));
		Assert.Equal(0, AudioManager.getInstance.musicAudioSource.volume);

		Run("wait 63", "tap LevelFailed OnClickBack", "wait 2.5");
		Assert.False(Shown("Popups") || Shown("Gameplay") || Shown("GameplayUI"));
		Assert.True(Shown("Title/Continue"));
	}

	[Fact]
	public void LeaderboardsShowsTheHighScoresBoardOnceSignedInAtStart()
	{
		PlayerPrefs.SetInt("highscore", 5);
		// Session leaves consent on, so the player is signed in at start and the tap shows the
		// board rather than a sign-in dialog.
		PlayGamesPlatform.scores[GPGSIds.leaderboard_high_scores] = 5;
		Start("wait 1", "tap Title OnClickLeaderboards", "wait 0.5");

		Assert.Contains("leaderboard " + GPGSIds.leaderboard_high_scores + ": player 5", Printed());
	}

	[Fact]
	public void MoreGamesAndPrivacyPolicyOpenTheirPages()
	{
		Start("tap Title OnClickMoreGame", "tap Title OnClickPrivacyPolicy", "wait 0.5");

		string printed = Printed();
		Assert.Contains("open url: https://play.google.com/store/apps/developer?id=Sample+Games+Studio", printed);
		Assert.Contains("open url: http://studio.example/privacy-policy.html", printed);
	}

	[Fact]
	public void ChangeMusicFadesIntoTheRaceTrackAndBackToTheTitleTrack()
	{
		Start("tap Managers ChangeMusic 1", "wait 1.5");
		Assert.Contains("sound: Music RacingMusic", Printed());
		Assert.InRange(AudioManager.getInstance.musicAudioSource.volume, 0.79f, 0.85f);

		Run("tap Managers ChangeMusic 0", "wait 1.5");
		Assert.Contains("sound: Music TitleMusic", Printed());
		Assert.Equal(1, AudioManager.getInstance.musicAudioSource.volume);
	}

	[Fact]
	public void ARewardedVideoFromUnityAdsRewardsAFinishedViewAndCancelsASkippedOne()
	{
		int completed = 0, cancelled = 0;
		// Session resets the result to Finished, so the first show completes and the Skipped one
		// after it cancels.
		Advertisement.ready = true;
		Start();
		AdsManager.OnCompleteRewardVideo = () => completed++;
		AdsManager.OnCancelRewardVideo = () => cancelled++;

		Run("tap Managers ShowRewarededVideo");
		Advertisement.result = ShowResult.Skipped;
		Run("tap Managers ShowRewarededVideo");

		Assert.Equal((1, 1), (completed, cancelled));
		Assert.DoesNotContain("chartboost: rewarded", Printed());
	}

	[Fact]
	public void ShareWritesATimestampedScreenshotAndOpensAnAndroidChooserWithItAndTheSocialText()
	{
		Start("tap Managers ShareScreenshot");

		// Session gives each test a new prefs folder, so exactly one screenshot must match.
		string shot = Directory.GetFiles(Application.persistentDataPath, "MineRio*.png").Single();
		Assert.Matches(@"MineRio\d{4}-\d\d-\d\d_\d\d-\d\d-\d\d\.png$", shot);
		string printed = Printed();
		Assert.Contains("putExtra(\"android.content.Intent.EXTRA_STREAM\", android.net.Uri.parse(\"file://" + shot + "\"))", printed);
		Assert.Contains("putExtra(\"android.content.Intent.EXTRA_TEXT\", \"I am knocking bottles down.", printed);
		Assert.Contains("currentActivity.startActivity(android.content.Intent.createChooser(android.content.Intent, \"\"))", printed);
	}

	[Fact]
	public void ScoreLevelAndHighScoreSurviveARestartOfTheProgram()
	{
		string Program(string commands)
		{
			// Runs the built program as its own process, pointed at the test's temp folder so both
			// runs share the same saved prefs.
			var start = new ProcessStartInfo("dotnet", typeof(Host).Assembly.Location) { RedirectStandardInput = true, RedirectStandardOutput = true };
			start.Environment["BOTTLES_SAVE_DIR"] = Application.persistentDataPath;
			using var program = Process.Start(start);
			program.StandardInput.Write(commands);
			// Closing standard input ends the command stream, so the program can finish and its
			// whole output can be read.
			program.StandardInput.Close();
			return program.StandardOutput.ReadToEnd();
		}

		// The first run breaks one bottle for a score of 1. The second, fresh process must show
		// that score on the title and in the level.
		Program("wait 1\ntap Title OnClickContinue\nwait 2\nswipe 300 100 320 400 0.2\ntouch Bottle3/Center\n");
		string printed = Program("show\nwait 1\ntap Title OnClickContinue\nwait 2\nshow\n");

		Assert.Contains("text Title/HighScore: High Score | 1", printed);
		Assert.Contains("text GameplayUI/Score: Score : 1", printed);
	}
}
