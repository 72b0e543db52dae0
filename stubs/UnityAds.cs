// Stand-in for Unity Ads (UnityEngine.Advertisements): nothing in src/ initializes it, so it is
// not ready; a show prints one line and reports its result.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool ready;
		public static ShowResult result = ShowResult.Finished;

		public static bool IsReady() => ready;

		public static void Show(string zoneId, ShowOptions options)
		{
			Console.WriteLine("unity ads: video shown");
			options.resultCallback?.Invoke(result);
		}
	}
}
