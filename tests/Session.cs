using System;
using System.IO;
using System.Linq;
using ChartboostSDK;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// The engine stand-in is one global scene, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a torn-down scene, an empty prefs folder of its own and the services as
/// a new device finds them, and reads what the game printed.
/// </summary>
public abstract class Session : IDisposable
{
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected Session()
	{
		EngineLoop.Reset();
		Application.persistentDataPath = Directory.CreateTempSubdirectory("bottles").FullName;
		Chartboost.interstitialCached = Chartboost.rewardedVideoCached = false;
		Advertisement.ready = false;
		Advertisement.result = ShowResult.Finished;
		AdsManager.OnCompleteRewardVideo = AdsManager.OnCancelRewardVideo = null;
		PlayGamesPlatform.devicePlayer = "player";
		PlayGamesPlatform.scores.Clear();
		Console.SetOut(output);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		EngineLoop.Reset();
		Directory.Delete(Application.persistentDataPath, true);
	}
}
