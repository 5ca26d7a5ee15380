// Stand-in for the Chartboost ads plug-in: interstitial requests are recorded and printed; there is no ad network.
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK {
	public class CBLocation {
		public static readonly CBLocation Default = new CBLocation("Default");

		readonly string name;

		CBLocation(string name) { this.name = name; }

		public override string ToString() { return name; }
	}

	public static class Chartboost {
		// One line a request, e.g. "cacheInterstitial Default".
		public static readonly List<string> requests = new List<string>();

		public static void cacheInterstitial(CBLocation location) { Record("cacheInterstitial " + location); }

		public static void showInterstitial(CBLocation location) { Record("showInterstitial " + location); }

		static void Record(string request) {
			requests.Add(request);
			Debug.Log("Chartboost: " + request);
		}
	}
}
