// Stand-in for the Adstir ad plug-in (AdstirMraid): no ad network is reached. The components keep
// and print what they would show.
using UnityEngine;

namespace AdstirMraid
{
	public class AdstirPlugin : MonoBehaviour
	{
		public enum Layout { TopCenter }

		public string mediaId;
		public int frame, width, height;
		public Layout layout;
		public bool shown;

		public void ShowAd(string mediaId, int frame, int width, int height, Layout layout)
		{
			this.mediaId = mediaId;
			this.frame = frame;
			this.width = width;
			this.height = height;
			this.layout = layout;
			shown = true;
			Debug.Log("Adstir banner shown: " + mediaId + " frame " + frame + ", " + width + " x " + height + ", " + layout);
		}

		public void HideAd()
		{
			shown = false;
			Debug.Log("Adstir banner hidden: " + mediaId);
		}
	}
}

namespace AdstirMraid.Ads
{
	public class AdstirInterstitialOption { }

	public class AdstirInterstitialPlugin : MonoBehaviour
	{
		public int shownCount;

		public void ShowAd(AdstirInterstitialOption option)
		{
			shownCount++;
			Debug.Log("Adstir interstitial shown" + (option == null ? "" : " with options"));
		}
	}
}
