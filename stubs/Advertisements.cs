// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad network is reached. Initialised and
// ready, as the engine's services leave it; Show prints the ad and counts it.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		/// <summary>Host side: a test may make ads not ready.</summary>
		public static bool ready = true;
		/// <summary>Host side: how many ads were shown.</summary>
		public static int shownCount;

		public static bool isInitialized { get { return true; } }
		public static bool IsReady() { return ready; }

		public static void Show()
		{
			shownCount++;
			Debug.Log("Advertisement.Show: Unity Ads interstitial");
		}
	}
}
