/*
 * Checks every half second, without limit, until Unity Ads is ready, then shows one ad.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class showUnityAds : MonoBehaviour {

	IEnumerator Start () {
		while (!Advertisement.isInitialized || !Advertisement.IsReady())
		{
			yield return new WaitForSeconds(0.5f);
		}
		Advertisement.Show();
	}
}
