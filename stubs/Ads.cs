// Stand-ins for the ad services, which are not rebuilt here: no ad is fetched or shown, each
// call only prints what it would show.
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		internal static bool initialized;

		public static void Initialize(string gameId, bool testMode) => initialized = true;
		/// <summary>An ad is ready once the service is initialized.</summary>
		public static bool IsReady() => initialized;
		public static void Show() => Console.WriteLine("Advertisement: video ad shown");
	}
}

public class GoogleMobileAdsDemoScript : MonoBehaviour
{
	public void ShowInterstitial() => print("GoogleMobileAds: interstitial shown");
}
