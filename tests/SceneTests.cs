/*
 * Tests the example's smaller behaviours: title, return and quit buttons across scene loads, the
 * quit path that waits on an interstitial, the FPS label, the screen cover, the tap2 HUD and
 * camera, the makebox grid, the desktop window size, JsonMapper converters, MyDebug and the
 * singleton rule. Most build only the objects they need with new GameObject and drive them frame
 * by frame through EngineHost.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SceneTests : GameTest
{
	[Fact]
	public void Buttons_StartLoadsStageSelect_ReturnGoesBackThenQuits()
	{
		StartGame();
		Find<titleButton>().OnStartGame();
		Assert.Equal("testGame0_stageSelect", SceneManager.GetActiveScene().name);
		// Loading stage select destroys the root objects not kept on load, so balls and the ads
		// manager are gone while the pause menu and both singletons stay.
		Assert.Empty(GameObject.FindGameObjectsWithTag("Ball"));
		Assert.Null(Find<adsManager>());
		Assert.NotNull(Find<pauseMenu>());
		Assert.NotNull(WorldManager.Instance);
		Assert.NotNull(WaterGameSystemData.Instance);

		// From stage select, escape returns to Main; from Main a second escape requests quit.
		Find<returnButton>().EscapeSequence();
		Assert.Equal("Main", SceneManager.GetActiveScene().name);
		Assert.False(EngineHost.quitRequested);
		Find<returnButton>().EscapeSequence();
		Assert.True(EngineHost.quitRequested);
	}

	[Fact]
	public void Buttons_QuitWaitsForTheInterstitialThenQuitsHalfASecondLater()
	{
		StartGame();
		Advertisement.ready = false;
		Find<quitButton>().OnClickQuit();
		EngineHost.Frames(60);
		Assert.False(Find<adsManager>().IsEnableBanner());
		Assert.Equal(0, Advertisement.shownCount);

		Advertisement.ready = true;
		// Steps until the interstitial shows, at most 40 frames; then 31 frames, just past half a
		// second at 60 frames a second, let the delayed quit run.
		for (int i = 0; i < 40 && Advertisement.shownCount == 0; i++) EngineHost.Step();
		Assert.Equal(1, Advertisement.shownCount);
		Assert.False(EngineHost.quitRequested);
		EngineHost.Frames(31);
		Assert.True(EngineHost.quitRequested);
	}

	[Fact]
	public void Buttons_QuitWithoutTheInterstitialWhenAdsNeverGetReady()
	{
		StartGame();
		Advertisement.ready = false;
		Find<quitButton>().OnClickQuit();
		// 360 frames, six seconds at 60 frames a second, with ads never ready: the quit goes ahead
		// without an ad.
		EngineHost.Frames(60 * 6);
		Assert.Equal(0, Advertisement.shownCount);
		Assert.True(EngineHost.quitRequested);
	}

	[Fact]
	public void Fps_CountsFramesOverEachSecond()
	{
		StartGame();
		Text text = Find<fpsdraw>().GetComponent<Text>();
		EngineHost.Frames(60);
		Assert.Equal("FPS:60", text.text);
		// Thirty frames of 1/30 s fill one second, so the count reads 30.
		EngineHost.Frames(30, 1f / 30f);
		Assert.Equal("FPS:30", text.text);
	}

	[Fact]
	public void ScreenCover_CoverShowsTheImageAndCatchesTaps()
	{
		StartGame();
		Image image = ScreenCover.Instance.GetComponent<Image>();
		Assert.False(ScreenCover.Instance.IsCovered() || image.raycastTarget);
		ScreenCover.Instance.Cover(true);
		Assert.True(image.enabled && image.raycastTarget);
		ScreenCover.Instance.Cover(false);
		Assert.False(image.enabled || image.raycastTarget);
	}

	/// <summary>
	/// The Canvas gets the four Text children under the names Hud looks up.
	/// </summary>
	static tap2sys BuildTap2()
	{
		new GameObject("tap2player", typeof(tap2Player));
		GameObject canvas = new GameObject("Canvas", typeof(RectTransform), typeof(tap2CanvasControl));
		foreach (string name in new[] { "testText", "score", "evaluation", "okNum" }) {
			new GameObject(name, typeof(RectTransform), typeof(Text)).transform.SetParent(canvas.transform);
		}
		return new GameObject("tap2sys", typeof(tap2sys)).GetComponent<tap2sys>();
	}

	static string Hud(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

	[Fact]
	public void Tap2Hud_ScoreEasesIn_WordsAndColoursPerEvaluation()
	{
		tap2sys sys = BuildTap2();
		sys.m_difficulty = 3;
		sys.m_OKcubeNum = 12;
		sys.m_score = 1000;
		EngineHost.Step();
		Assert.Equal(("Tap To Start!", "difficulty 3", "12"), (Hud("score"), Hud("testText"), Hud("okNum")));
		sys.m_isStartGame = true;
		EngineHost.Step();
		// The shown score eases toward m_score: 190 after one step, 1000 after 60 more.
		Assert.Equal("190", Hud("score"));
		EngineHost.Frames(60);
		Assert.Equal("1000", Hud("score"));

		string[] words = { "", "SUPER", "GREAT", "GOOD", "BAD", "POOR", "POOR" };
		// Evaluation 0 is checked last and shows an empty word; 5 and 6 both show POOR.
		foreach (int evaluation in new[] { 1, 2, 3, 4, 5, 6, 0 }) {
			sys.m_lastEvaluation = evaluation;
			EngineHost.Step();
			Assert.Equal(words[evaluation], Hud("evaluation"));
			Assert.Equal(tap2Cube.GetEvaluationColor(evaluation), GameObject.Find("evaluation").GetComponent<Text>().color);
		}
		Assert.Equal(6, Enumerable.Range(0, 6).Select(tap2Cube.GetEvaluationColor).Distinct().Count());
	}

	[Fact]
	public void Tap2Camera_FollowsTheTrackedPositionAlive_ThePlayerWhenDead()
	{
		tap2sys sys = BuildTap2();
		GameObject player = GameObject.Find("tap2player");
		player.transform.position = new Vector3(2, 0, 0);
		GameObject cam = new GameObject("Camera", typeof(tap2Camera));
		cam.transform.position = new Vector3(0, 1, -10);
		sys.m_lastPos = new Vector3(4, 0, 0);
		EngineHost.Step();
		// One step moves the camera's x from 0 to 0.05 and leaves y and z alone.
		Assert.Equal(0.05f, cam.transform.position.x, 5);
		Assert.Equal(new Vector3(0, 1, -10), new Vector3(0, cam.transform.position.y, cam.transform.position.z));

		// Sets the private m_isDead by name; the next step moves x 5% of the way from 0.05 toward
		// 1.025.
		EngineHost.SetField(player.GetComponent<tap2Player>(), "m_isDead", true);
		EngineHost.Step();
		Assert.Equal(0.05f + 0.05f * (1.025f - 0.05f), cam.transform.position.x, 5);
	}

	[Fact]
	public void Makebox_PlacesA5x5Grid()
	{
		GameObject cube = EngineHost.Prefab("cube");
		cube.tag = "Cube";
		new GameObject("makebox", typeof(makebox)).GetComponent<makebox>().cube = cube.transform;
		EngineHost.Step();
		var cells = GameObject.FindGameObjectsWithTag("Cube").Select(c => ((int)c.transform.position.x, (int)c.transform.position.y));
		// Positions are cut to ints and sorted by row then column; i = 7 expects (2, 1), so the
		// grid is x 0 to 4 in each of rows y 0 to 4.
		Assert.Equal(Enumerable.Range(0, 25).Select(i => (i % 5, i / 5)), cells.OrderBy(c => c.Item2).ThenBy(c => c.Item1));
	}

	[Fact]
	public void PcSetting_DesktopPlayerGetsA640x960Window()
	{
		new GameObject("pc", typeof(PcSetting));
		EngineHost.Step();
		// The stub reports a desktop player, so PcSetting's 640 x 960 applies.
		Assert.Equal((640, 960), (Screen.width, Screen.height));
	}

	public class Sample
	{
		public float f;
		public decimal d;
		public long l;
	}

	[Fact]
	public void JsonMapper_FloatDecimalAndLongConverters()
	{
		string json = JsonMapper.ToJson(new Sample { f = 0.25f, d = 12.5m, l = 7 });
		// The decimal is written as a string, the float and long as numbers, and all three read
		// back.
		Assert.Equal("{\"f\":0.25,\"d\":\"12.5\",\"l\":7}", json);
		Sample back = JsonMapper.ToObject<Sample>(json);
		Assert.Equal((0.25f, 12.5m, 7L), (back.f, back.d, back.l));
	}

	[Fact]
	public void MyDebug_LogsNothingOutsideTheEditor()
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try {
			// Console output is captured and restored in finally; only Debug.Log's line may
			// appear.
			MyDebug.Log("hidden");
			Debug.Log("shown");
		} finally {
			Console.SetOut(console);
		}
		Assert.Equal("shown" + Environment.NewLine, output.ToString());
	}

	[Fact]
	public void Singleton_InstanceFindsTheObject_ASecondOneIsDestroyed()
	{
		GameObject first = new GameObject("fade", typeof(Image), typeof(ScreenFadeManager));
		Assert.Same(first.GetComponent<ScreenFadeManager>(), ScreenFadeManager.Instance);
		GameObject second = new GameObject("fade2", typeof(Image), typeof(ScreenFadeManager));
		// Creating a second instance destroys it; the check uses == rather than Assert.Null,
		// relying on a destroyed object comparing equal to null.
		Assert.True(second == null);
		UnityEngine.Object.Destroy(first);
		GameObject third = new GameObject("fade3", typeof(Image), typeof(ScreenFadeManager));
		Assert.Same(third.GetComponent<ScreenFadeManager>(), ScreenFadeManager.Instance);
	}
}
