using System.Collections;
using UnityEngine;
using AdstirMraid;
using AdstirMraid.Ads;
using System.Collections.Generic;
using UnityEngine.Advertisements;

/// <summary>
/// 広告管理クラス
/// </summary>
public class adsManager : MonoBehaviour {

	/// <summary>
	/// バナー生成用Prefab。
	/// </summary>
	public GameObject m_bannerPrefab;

	/// <summary>
	/// バナー非表示フラグ
	/// </summary>
	private bool bannerEnable;

	/// <summary>
	/// バナーの親。
	/// </summary>
	private List<GameObject> m_aBannerList = new List<GameObject>();

	#region 広告設定
	/// <summary>
	/// アプリ申請の際は、bannerMediaID_AndroidとframeNumber_Android
	/// もしくはbannerMediaID_iOSとframeNumber_iOSをそれぞれ
	/// 編集し、アプリ申請用のビルドにしてください。
	/// </summary>

	#region Android
	/// <summary>
	/// Androidバナーのメディア番号
	/// </summary>
	[SerializeField]
	string bannerMediaID_Android = "YOUR_ANDROID_MEDIA_ID";

	/// <summary>
	/// Androidバナーの枠番号
	/// </summary>
	[SerializeField]
	int frameNumber_Android = 1;
	#endregion

	#region iOS
	/// <summary>
	/// iOSバナーのメディア番号
	/// </summary>
	[SerializeField]
	string bannerMediaID_iOS = "YOUR_IOS_MEDIA_ID";

	/// <summary>
	/// iOSバナーの枠番号
	/// </summary>
	[SerializeField]
	int frameNumber_iOS = 1;
	#endregion

	/// <summary>
	/// バナーの基準幅の値を入力
	/// </summary>
	[Tooltip("バナーの基準幅")]
	[SerializeField]
	float bannerBaseSizeWidth = 320.0f;
	/// <summary>
	/// バナーの基準高さの値を入力
	/// </summary>
	[SerializeField]
	[Tooltip("バナーの基準高さ")]
	float bannerBaseSizeHeight = 50.0f;


	/// <summary>
	/// 仮想スクリーンでのバナーの横幅設定
	/// </summary>
	[Tooltip("仮想スクリーン上のバナー幅")]
	[SerializeField]
	float virtualBannerSizeWidth = 640.0f;

	/// <summary>
	/// 仮想スクリーンでのバナーの縦幅設定
	/// </summary>
	[SerializeField]
	[Tooltip("仮想スクリーン上のバナー高さ")]
	float virtualBannerSizeHeight = 100.0f;

	/// <summary>
	/// バナーのプロパティにVirtualScreenの大きさを
	/// 入力します。
	/// </summary>
	/// <value>The width of the virtual.</value>
	[Tooltip("仮想スクリーン幅")]
	[SerializeField]
	float virtualWidth = 800.0f;

	/// <summary>
	/// バナーのプロパティにVirtualScreenの大きさを
	/// 入力します。
	/// </summary>
	/// <value>The height of the virtual.</value>
	[Tooltip("仮想スクリーン高さ")]
	[SerializeField]
	float virtualHeight = 1200.0f;

	#endregion

	/// <summary>
	/// ゲームスタートによるバナー配信開始関数
	/// </summary>
	void Start() {
		RequestBanner();
	}

	/// <summary>
	/// バナー広告の生成と表示
	/// </summary>
	public void RequestBanner() {
		// バナーを生成します。
		GameObject banner = Object.Instantiate(m_bannerPrefab);

		// 生成したバナーを最前面に表示します。
		ShowBanner(banner);

		// Parented after ShowAd is sent, so the banner is destroyed along with this manager.
		banner.transform.SetParent (transform);

		// 管理リストに追加します。
		m_aBannerList.Add(banner);

		// Each call adds one more banner, and EnableBanner re-shows every banner in the list.
		bannerEnable = true;
	}

	/// <summary>
	/// 呼出によるバナー表示
	/// </summary>
	/// <param name="obj">Object.</param>
	public void ShowBanner(GameObject obj) {
		//デバイスの解像度から文字のサイズを自動で取得し、バナーへ代入
		float setBannerWidth = virtualBannerSizeWidth;
		float setBannerHeight = virtualBannerSizeHeight;

		//デバイスの解像度から実世界単位の文字サイズへ変換
		//スクリーン座標上でのバナーのサイズを算出
		float dp = setBannerWidth / virtualWidth * Screen.width;
		// Example: with virtual 800x1200, banner 640x100 and a 1080x1920 screen, dp = 864 and dh =
		// 160.
		float dh = setBannerHeight / virtualHeight * Screen.height;

		float ratio_device = (float)Screen.height / (float)Screen.width;
		float ratio_v = virtualHeight / virtualWidth;

		//スクリーン座標上でのバナーのサイズを実世界単位に変換
		if (ratio_v > ratio_device) {
			// When the virtual screen is relatively taller than the device, only the width is
			// rescaled.
			float psRatio = virtualHeight / Screen.height;
			float ps = virtualWidth / Screen.width / psRatio;//これが縦画面のスクリーン座標を実世界換算する時の比率

			dp = dp * ps;
		} else {
			// Otherwise only the height is rescaled. In the example, ps = 0.625 / 0.7407 =
			// 0.84375, so dh = 135.
			float psRatio = virtualWidth / Screen.width;
			float ps = virtualHeight / Screen.height / psRatio;//これが横画面のスクリーン座標を実世界換算する時の比率
			dh = dh * ps;
		}

		//実世界換算での単位，1pxの長さをcmか何かで出す
		float dCentiM = Screen.dpi / 160.0f; //既存公式

		// Screen.dpi / 160 converts pixels to density-independent units. At 480 dpi the example
		// gives 288 x 45.
		float dPixcel = dp / dCentiM;
		float hPixcel = dh / dCentiM;

		string bannerMediaID = bannerMediaID_Android;
		int frameNum = frameNumber_Android;

		//デバイスから算出したバナーの最小サイズと
		//任意のサイズを比較して大きい方が適応される
		//任意のサイズが小さいとバナーが表示されない可能性がある
		if(bannerBaseSizeHeight > hPixcel) 
		{
			// Taken when the computed height is below bannerBaseSizeHeight, in which case the fixed
			// base size is sent. In the example 45 is below 50, so 320 x 50 is sent.
			obj.GetComponent<AdstirPlugin>().ShowAd(
				bannerMediaID,
				frameNum,
				(int)bannerBaseSizeWidth,
				(int)bannerBaseSizeHeight,
				AdstirPlugin.Layout.TopCenter);
		}
		else
		{
			// Otherwise the computed size is sent.
			obj.GetComponent<AdstirPlugin>().ShowAd(		
				bannerMediaID,
				frameNum,
				(int)dPixcel,
				(int)hPixcel,
				AdstirPlugin.Layout.TopCenter);
		}
	}

	/// <summary>
	/// バナー広告が出ているかどうかを判別
	/// </summary>
	/// <returns><c>true</c>, if enable banner was ised, <c>false</c> otherwise.</returns>
	public bool IsEnableBanner()
	{
		return bannerEnable;
	}

	/// <summary>
	/// バナー広告の表示
	/// </summary>
	public void EnableBanner() {
		// The guard stops repeated calls from sending ShowAd twice for the same banner.
		if (!bannerEnable) {
			for (int i = 0; i < m_aBannerList.Count; i++) {
				ShowBanner(m_aBannerList[i]);
			}

			bannerEnable = true;
		}
	}

	/// <summary>
	/// バナー広告の非表示
	/// </summary>
	public void DisableBanner() {
		if (bannerEnable) {
			for (int i = 0; i < m_aBannerList.Count; i++) {
				m_aBannerList[i].GetComponent<AdstirPlugin>().HideAd();
			}

			bannerEnable = false;
		}
	}

	/// <summary>
	/// インタースティシャル広告の生成と表示
	/// </summary>
	public void RequestInterstitial() {
		// Unity Ads is used only when it is ready, and then on about half the calls. Every other
		// case falls back to the Adstir interstitial, which must be on this object.
		if(Advertisement.isInitialized && Advertisement.IsReady() && Random.Range(0,100) < 50){
			Advertisement.Show();
		}else{					
			GetComponent<AdstirInterstitialPlugin>().ShowAd(null);
		}
	}

	/// <summary>
	/// インタースティシャル広告の表示
	/// </summary>
	/// <param name="option">Option.インタースティシャル広告の詳細設定を受け取ることが出来る</param>
	public void ShowInterstitial(AdstirInterstitialOption option = null)
	{
		GetComponent<AdstirInterstitialPlugin>().ShowAd(option);
	}

	public IEnumerator RequestUnityInterstitialAndQuit()
	{
		DisableBanner();

		// Polls every half second for up to 5 s, and the banner stays hidden meanwhile.
		float waited = 0.0f;
		while ((!Advertisement.isInitialized || !Advertisement.IsReady()) && waited < 5.0f)
		{
			yield return new WaitForSeconds(0.5f);
			waited += 0.5f;
		}

		// Shows the ad only if it became ready; quits either way.
		RequestUnityInterstitial();
		// Quits 0.5 s after Show, without waiting for the ad to finish.
		yield return new WaitForSeconds(0.5f);
		Application.Quit();
	}

	public void RequestUnityInterstitial()
	{
		// Does nothing when Unity Ads is not initialized or not ready.
		if (Advertisement.isInitialized && Advertisement.IsReady()){
			Advertisement.Show();
		}
	}

	/// <summary>
	/// Update is called every frame, if the MonoBehaviour is enabled.
	/// </summary>
	// Update is called once per frame	
	void Update () {
	
	}
}
