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
		PlayGamesPlatform.consented = true;
		PlayGamesPlatform.scores.Clear();
		Console.SetOut(output);
	}

	/// <summary>Loads the scene as the start does, then runs the commands.</summary>
	protected static void Start(params string[] commands)
	{
		Host.Load();
		Run(commands);
	}

	protected static void Run(params string[] commands)
	{
		foreach (var command in commands)
			Host.Execute(command);
	}

	/// <summary>Starts and continues into the saved level, one second in, its six bottles placed.</summary>
	protected static void Play() => Start("wait 1", "tap Title OnClickContinue", "wait 2");

	/// <summary>Throws a stone into the center of a whole bottle.</summary>
	protected static Bottle Hit()
	{
		var bottle = UnityEngine.Object.FindObjectsOfType<Bottle>().First(b => !b.isShot);
		Run("swipe 300 100 320 400 0.2", "touch " + bottle.gameObject.name + "/Center");
		return bottle;
	}

	/// <summary>What was printed since the last call.</summary>
	protected string Printed()
	{
		string printed = output.ToString();
		output.GetStringBuilder().Clear();
		return printed;
	}

	protected static string Text(string path) => GameObject.Find(path).GetComponent<UnityEngine.UI.Text>().text;

	protected static bool Shown(string path) => GameObject.Find(path) != null;

	protected static GameManager Game => GameManager.getInstance;

	public void Dispose()
	{
		Console.SetOut(console);
		EngineLoop.Reset();
		Directory.Delete(Application.persistentDataPath, true);
	}
}
