// Stand-in for Unity Ads (rewarded video): a video is always ready and plays to the end; there is no network.
using System;

namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		public static bool isReady(string zoneId = null) { return true; }

		// The video finishes at once, inside the call.
		public static void Show(string zoneId = null, ShowOptions options = null) {
			if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
		}
	}
}
