// Stand-in for Unity Ads (UnityEngine.Advertisements), an ads service that is not rebuilt: only the members the game
// calls. It is ready once initialised; Show plays no video and answers Finished on the next frame through the
// options' resultCallback.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished,
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		static bool initialized;

		public static void Initialize(string gameId, bool testMode)
		{
			initialized = true;
		}

		public static bool IsReady()
		{
			return initialized;
		}

		public static void Show(ShowOptions options)
		{
			if (options != null && options.resultCallback != null) EngineHost.NextFrame(() => options.resultCallback(ShowResult.Finished));
		}
	}
}
