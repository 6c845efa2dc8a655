/*
 * Tests sign-in through GPGSUtility against the stub's LocalUser, and the ads the built scene
 * requests: the Adstir banner, the choice between an Adstir and a Unity Ads interstitial, and
 * showUnityAds waiting for readiness. Outcomes are read from counters and flags kept by the stubs,
 * such as shownCount and shown, and Advertisement.ready is set to pick a path.
 */
using AdstirMraid;
using AdstirMraid.Ads;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class AdsTests : GameTest
{
	[Fact]
	public void SignIn_CallsFailedWhenRefused_SuccessWhenSignedIn()
	{
		int ok = 0, failed = 0;
		GPGSUtilityOptions options = new GPGSUtilityOptions { successDelegate = () => ok++, failedDelegate = () => failed++ };
		Social.localUser.refuseSignIn = true;
		GPGSUtility.Authenticate(options);
		Assert.Equal((0, 1), (ok, failed));

		Social.localUser.refuseSignIn = false;
		GPGSUtility.Authenticate(options);
		Assert.Equal((1, 1), (ok, failed));
		Assert.True(PlayGamesPlatform.activated && Social.localUser.authenticated);
		// Signing in again while already signed in still calls the success delegate.
		GPGSUtility.Authenticate(options);
		Assert.Equal((2, 1), (ok, failed));
	}

	[Fact]
	public void Banner_RequestedAtStart_DisableHidesEnableShowsAgain()
	{
		StartGame();
		adsManager ads = Find<adsManager>();
		AdstirPlugin banner = ads.GetComponentsInChildren<AdstirPlugin>()[0];
		Assert.True(banner.shown && ads.IsEnableBanner());
		Assert.Equal("YOUR_ANDROID_MEDIA_ID", banner.mediaId);

		ads.DisableBanner();
		Assert.False(banner.shown || ads.IsEnableBanner());
		ads.EnableBanner();
		Assert.True(banner.shown && ads.IsEnableBanner());
	}

	/// <summary>
	/// At 480 dpi the banner keeps its 320 x 50 base; at 160 dpi it is larger, keeping the 320:50
	/// ratio within rounding, 864 x 135 portrait and 575 x 90 landscape.
	/// </summary>
	[Theory]
	[InlineData(1080, 1920, 480, 320, 50)]
	[InlineData(1080, 1920, 160, 864, 135)]
	[InlineData(1920, 1080, 160, 575, 90)]
	public void Banner_SizeFromScreenOrTheBaseSize(int width, int height, float dpi, int bannerWidth, int bannerHeight)
	{
		StartGame();
		adsManager ads = Find<adsManager>();
		AdstirPlugin banner = ads.GetComponentsInChildren<AdstirPlugin>()[0];
		EngineHost.SetScreen(width, height, dpi);
		ads.ShowBanner(banner.gameObject);
		Assert.Equal((bannerWidth, bannerHeight, AdstirPlugin.Layout.TopCenter), (banner.width, banner.height, banner.layout));
	}

	[Fact]
	public void Interstitial_AdstirWhenUnityAdsNotReady_UnityAdsWhenReady()
	{
		StartGame();
		adsManager ads = Find<adsManager>();
		AdstirInterstitialPlugin adstir = ads.GetComponent<AdstirInterstitialPlugin>();
		// With Unity Ads not ready the Unity request falls back to Adstir, so only Adstir's count
		// moves.
		Advertisement.ready = false;
		ads.RequestInterstitial();
		ads.RequestUnityInterstitial();
		Assert.Equal((1, 0), (adstir.shownCount, Advertisement.shownCount));
		ads.ShowInterstitial();
		Assert.Equal(2, adstir.shownCount);

		Advertisement.ready = true;
		ads.RequestUnityInterstitial();
		Assert.Equal(1, Advertisement.shownCount);
	}

	[Fact]
	public void ShowUnityAds_ShowsOnceWhenReady()
	{
		Advertisement.ready = false;
		new GameObject("ads", typeof(showUnityAds));
		EngineHost.Frames(60);
		Assert.Equal(0, Advertisement.shownCount);
		Advertisement.ready = true;
		EngineHost.Frames(90);
		Assert.Equal(1, Advertisement.shownCount);
	}
}
