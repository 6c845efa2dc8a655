/*
 * Tests the water game's start-up, saving and loading, broken-save recovery, shooting, points and
 * elements, pausing and achievements. Most build the example scene through GameTest.StartGame and
 * advance it with EngineHost; the save tests read the file at SavePath directly, and the
 * broken-save test damages it before start-up. Culture is switched through
 * CultureInfo.CurrentUICulture, which the stub's Application.systemLanguage reads.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WaterGameTests : GameTest
{
	/// <summary>
	/// GameTest points persistentDataPath at saveFolder, so this is where the game's save file
	/// lands.
	/// </summary>
	string SavePath { get { return Path.Combine(saveFolder, "savedata.bin"); } }

	/// <summary>
	/// ko-KR has no entry in the stub's language table, so Unknown leads to the USA target and
	/// Dollar.
	/// </summary>
	[Theory]
	[InlineData("ja-JP", WaterGameSystemData.Target.Japan, "Available_Yen")]
	[InlineData("de-DE", WaterGameSystemData.Target.EU, "Available_Euro")]
	[InlineData("ko-KR", WaterGameSystemData.Target.USA, "Available_Dollar")]
	public void StartUp_TargetFromLanguage_DefaultsWithThatCurrencyOpen(string culture, WaterGameSystemData.Target target, string element)
	{
		CultureInfo.CurrentUICulture = new CultureInfo(culture);
		WaterScene.Build();
		Image fade = Find<ScreenFadeManager>().GetComponent<Image>();
		Assert.True(fade.enabled);
		Assert.Equal(1, fade.color.a);

		WaterGameSystemData data = WaterGameSystemData.Instance;
		EngineHost.Step();
		Assert.Equal(target, data.defaultTarget);
		Assert.Equal(GameState.Title, data.state);
		Assert.Equal(element, Assert.Single(data.saveData.openElementList).elementID);
		Assert.Equal(new[] { CurrencyType.Yen, CurrencyType.Euro, CurrencyType.Dollar }, data.saveData.currencyList.Select(c => c.type));
		Assert.Equal("Point", Assert.Single(data.saveData.pointList).pointName);

		// 31 frames, just past half a second at 60 frames a second, clear the fade.
		EngineHost.Frames(31);
		Assert.False(fade.enabled);
		Assert.Equal(0, fade.color.a);
	}

	[Fact]
	public void StartUp_SavedFileIsLoadedOverDefaults_TargetReadAgainOnAppPause()
	{
		// The file is written before the scene is built, so start-up loads it over the defaults;
		// the currency list still holds all three.
		WaterGameData saved = new WaterGameData { soundMode = 1 };
		saved.AddGamePoint("Book", 3, 1);
		new SaveDataUtility().Save(saved, "savedata.bin");

		WaterGameSystemData game = StartGame();
		Assert.Equal(1, game.saveData.soundMode);
		Assert.Equal(3, game.saveData.GetGamePoint("Book"));
		Assert.Equal(3, game.saveData.currencyList.Count);

		CultureInfo.CurrentUICulture = new CultureInfo("ja-JP");
		// A pause event reads the language again: switching to ja-JP now moves the target to
		// Japan.
		EngineHost.SendApplicationPause(true);
		Assert.Equal(WaterGameSystemData.Target.Japan, game.defaultTarget);
	}

	[Fact]
	public void Save_ImmediateThenLoad_GivesTheSameDataInTheFileLayout()
	{
		WaterGameSystemData game = StartGame();
		game.saveData.AddCurrencyTotal(CurrencyType.Euro, 12345678901234UL);
		game.saveData.AddGamePoint("Diamond", 7, 3);
		game.saveData.OpenElement(game.shopItemData.GetParamFromType("PowerD"));
		game.saveData.openElementList[0].addEffectParam = 1.5f;
		game.SaveImmediate();

		byte[] file = File.ReadAllBytes(SavePath);
		// Header checks: an int 16 at offset 0, the payload length at offset 20, then the payload
		// itself, a multiple of 4 long; a 48-byte payload would make a 72-byte file.
		Assert.Equal(16, System.BitConverter.ToInt32(file, 0));
		int length = System.BitConverter.ToInt32(file, 20);
		Assert.Equal(24 + length, file.Length);
		Assert.Equal(0, length % 4);

		WaterGameData loaded = game.saveDataManager.Load<WaterGameData>("savedata.bin");
		// Comparing JsonMapper output checks every serialized field at once.
		Assert.Equal(JsonMapper.ToJson(game.saveData), JsonMapper.ToJson(loaded));

		game.saveDataManager.Delete("savedata.bin");
		Assert.False(File.Exists(SavePath));
		Assert.Null(game.saveDataManager.Load<WaterGameData>("savedata.bin"));

		// A write that fails does not block the next save.
		Directory.CreateDirectory(SavePath);
		// A folder sitting at the file's path is what makes the write throw.
		Assert.ThrowsAny<System.Exception>(() => game.SaveImmediate());
		Directory.Delete(SavePath);
		game.SaveImmediate();
		Assert.True(File.Exists(SavePath));
	}

	[Fact]
	public void Save_RequestSaveAndRequestLoad_RunAsCoroutinesAndCallBack()
	{
		WaterGameSystemData game = StartGame();
		game.saveData.soundMode = 2;
		bool? saved = null, loaded = null;
		game.RequestSave(ok => saved = ok);
		// RequestSave runs as a coroutine: it is saving right after the call and calls back true
		// within 3 frames.
		Assert.True(game.saveDataManager.IsSaving());
		EngineHost.Frames(3);
		Assert.True(saved);
		Assert.False(game.saveDataManager.IsSaving());

		game.saveData = new WaterGameData();
		bool? second = null;
		game.RequestLoad(ok => loaded = ok);
		game.RequestLoad(ok => second = ok);
		Assert.True(game.saveDataManager.IsLoading());
		// A second load while one is running calls back false at once instead of waiting.
		Assert.False(second);
		EngineHost.Frames(5);
		Assert.True(loaded);
		Assert.Equal(2, game.saveData.soundMode);

		game.saveDataManager.Delete("savedata.bin");
		game.RequestLoad(ok => loaded = ok);
		EngineHost.Step();
		// With the file deleted, the load calls back false and the data in use stays as it was.
		Assert.False(loaded);
		Assert.Equal(2, game.saveData.soundMode);

		// A write that fails calls back false and lets the next save run.
		Directory.CreateDirectory(SavePath);
		game.RequestSave(ok => saved = ok);
		EngineHost.Frames(3);
		Assert.False(saved);
		Assert.False(game.saveDataManager.IsSaving());
	}

	[Theory]
	[InlineData("en-US", "Caution", "The save data was broken", 0)]
	[InlineData("ja-JP", "注意", "セーブデータが壊れていた", 1)]
	[InlineData("en-US", "Caution", "The save data was broken", 2)]
	public void BrokenSave_ShowsCautionAndItsOkGivesPoints(string culture, string title, string message, int damage)
	{
		CultureInfo.CurrentUICulture = new CultureInfo(culture);
		new SaveDataUtility().Save(new WaterGameData(), "savedata.bin");
		byte[] file = File.ReadAllBytes(SavePath);
		// Cut short, a payload of less than one cipher block, or an IV that turns '{' into 'z'.
		if (damage == 0) file = file.Take(10).ToArray();
		// Keeps the 20 header bytes, writes 4 as the length and 4 payload bytes, a 28-byte file.
		if (damage == 1) file = file.Take(20).Concat(System.BitConverter.GetBytes(4)).Concat(file.Skip(24).Take(4)).ToArray();
		// Flips the lowest bit of byte 4.
		if (damage == 2) file[4] ^= 1;
		File.WriteAllBytes(SavePath, file);

		WaterGameSystemData game = StartGame();
		AlertViewController alert = Find<AlertViewController>();
		Assert.Equal(title, alert.titleText.text);
		Assert.StartsWith(message, alert.messageText.text);
		Assert.Equal("OK", alert.okButtonText.text);
		Assert.Equal(0, game.saveData.GetGamePoint("Point"));

		alert.OnClickOK();
		Assert.Equal(10000, game.saveData.GetGamePoint("Point"));
		Assert.Null(Find<AlertViewController>());

		// The coroutine load of the same file calls back false and keeps the data in use.
		bool? loaded = null;
		game.RequestLoad(ok => loaded = ok);
		EngineHost.Frames(5);
		Assert.False(loaded);
		// The failed load brings the caution back up.
		Assert.NotNull(Find<AlertViewController>());
		Assert.Equal(10000, game.saveData.GetGamePoint("Point"));
	}

	static Vector2 Velocity(int ball)
	{
		// Balls are picked by their index in FindGameObjectsWithTag's result, so these tests rely
		// on that order staying fixed.
		return GameObject.FindGameObjectsWithTag("Ball")[ball].GetComponent<Rigidbody2D>().velocity;
	}

	[Fact]
	public void Shoot_TapPushesBallsWithClampedInverseSquareForce_EffectLivesItsLifetime()
	{
		WaterGameSystemData game = StartGame();
		game.Pause(false);
		EngineHost.Touch(320, 300);
		EngineHost.Step();

		Assert.Equal(1, Find<WaterShooter>().GetComponent<AudioSource>().oneShots);
		GameObject effect = Assert.Single(GameObject.FindGameObjectsWithTag("Effect"));
		Assert.Equal(new Vector3(0, -1.875f, 0), effect.transform.position);
		Assert.Equal("foreground", effect.GetComponent<Renderer>().sortingLayerName);
		Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), effect.transform.localScale);
		// Near balls at the clamp (680), the far one at 370 / (3 * 3 * 0.23), over one 0.02 s step.
		Assert.Equal(-680 * 0.02f / System.MathF.Sqrt(2), Velocity(0).x, 3);
		Assert.Equal(680 * 0.02f / System.MathF.Sqrt(2), Velocity(1).y, 3);
		// Velocity is force times 0.02 with mass 1, as in the stub's AddForce: 370 / 2.07 is about
		// 178.7, times 0.02 about 3.57 for the far ball; the near ones split 680 x 0.02 = 13.6
		// over x and y by 1/sqrt(2).
		Assert.Equal(370 / (9 * 0.23f) * 0.02f, Velocity(2).y, 3);
		Assert.Equal(0, Velocity(2).x);

		// The effect outlives 37 frames and is gone by 49, so its lifetime falls between them.
		EngineHost.Frames(36);
		Assert.False(effect == null);
		EngineHost.Frames(12);
		Assert.True(effect == null);
	}

	[Fact]
	public void Shoot_ClickClampsEffectIntoTheCollider_SilentWhenSoundIsOff()
	{
		WaterGameSystemData game = StartGame();
		game.Pause(false);
		// Sound mode 1 keeps the shot silent.
		game.saveData.soundMode = 1;
		// The moved collider clamps a click at the far left to x = -2.2, left of ball 0, which is
		// then pushed toward +x.
		Find<TouchArea>().GetComponent<BoxCollider2D>().offset = new Vector2(1, 0);
		EngineHost.Click(50, 480);
		EngineHost.Step();

		Assert.Equal(-2.2f, Assert.Single(GameObject.FindGameObjectsWithTag("Effect")).transform.position.x, 4);
		Assert.Equal(0, Find<WaterShooter>().GetComponent<AudioSource>().oneShots);
		Assert.True(Velocity(0).x > 0);
	}

	[Fact]
	public void Shoot_NothingBelowTabBarOutsideAreaWhenNotPlayingOrGameOver()
	{
		WaterGameSystemData game = StartGame();
		// Four taps that must do nothing: in the Title state, under the tab bar at y 90, outside
		// the touch area at x 5, and after game over.
		EngineHost.Touch(320, 300);
		EngineHost.Step();
		game.Pause(false);
		EngineHost.Touch(320, 90);
		EngineHost.Step();
		EngineHost.Touch(5, 300);
		EngineHost.Step();
		AppearChara.gameoverFlg = true;
		EngineHost.Click(320, 300);
		EngineHost.Step();

		Assert.Empty(GameObject.FindGameObjectsWithTag("Effect"));
		Assert.Equal(Vector2.zero, Velocity(0));
	}

	[Fact]
	public void CreateCharacter_MakesALiveCopyAtTheOrigin()
	{
		GameObject prefab = EngineHost.Prefab("Chara", typeof(tap2Player));
		prefab.transform.localPosition = new Vector3(4, 4, 0);
		StartGame();
		// The copy is named Chara(Clone) and sits at the origin though the prefab is at (4, 4);
		// the prefab itself is not found by name.
		GameObject chara = Find<WaterShooter>().CreateCharacter(prefab);
		Assert.Equal(Vector3.zero, chara.transform.localPosition);
		Assert.Same(chara, GameObject.Find("Chara(Clone)"));
		Assert.Null(GameObject.Find("Chara"));
	}

	[Fact]
	public void Points_CurrenciesAndGamePointsAddUpToTheirCaps()
	{
		WaterGameData data = new WaterGameData();
		data.AddCurrencyTotal(CurrencyType.Yen, 5);
		data.AddCurrencyTotal(CurrencyType.Yen, 7);
		data.AddCurrencyBest(CurrencyType.Dollar, 9);
		Assert.Equal(12UL, data.GetCurrency(CurrencyType.Yen).total);
		Assert.Equal(9UL, data.GetCurrency(CurrencyType.Dollar).best);
		data.AddCurrencyTotal(CurrencyType.Yen, 9999999999999999990UL);
		data.AddCurrencyBest(CurrencyType.Dollar, 9999999999999999991UL);
		// 12 + 9999999999999999990 passes the cap, so the total stops at 9999999999999999999,
		// below ulong's 18446744073709551615.
		Assert.Equal(9999999999999999999UL, data.GetCurrency(CurrencyType.Yen).total);
		Assert.Equal(9999999999999999999UL, data.GetCurrency(CurrencyType.Dollar).best);
		// A sum past ulong's range caps too.
		data.AddCurrencyTotal(CurrencyType.Yen, ulong.MaxValue);
		data.AddCurrencyBest(CurrencyType.Dollar, ulong.MaxValue);
		Assert.Equal(9999999999999999999UL, data.GetCurrency(CurrencyType.Yen).total);
		Assert.Equal(9999999999999999999UL, data.GetCurrency(CurrencyType.Dollar).best);

		data.AddGamePoint("Tank", 1999999990, 5);
		data.AddGamePoint("Tank", 20, 5);
		// 1999999990 + 20 = 2000000010, capped at 2000000000.
		Assert.Equal(2000000000, data.GetGamePoint("Tank"));
		Assert.Equal(0, data.GetGamePoint("Earth"));
	}

	[Fact]
	public void Points_ElementsOpenCountCloseAndNameByLanguage()
	{
		ShopItemData shop = WaterScene.LoadAsset<ShopItemData>("ShopItemData.json");
		ShopItemData.Param powerD = shop.GetParamFromType("PowerD");
		WaterGameData data = new WaterGameData();
		CultureInfo.CurrentUICulture = new CultureInfo("ja-JP");
		data.OpenElement(powerD);
		CultureInfo.CurrentUICulture = new CultureInfo("en-US");
		data.OpenElement(shop.GetParamFromType("WorldPiece"));
		// The name comes from the language in force when the element was opened.
		Assert.Equal("パワーD", data.GetOpenElement("PowerD").elementName);
		Assert.Equal("World Piece", data.GetOpenElement("WorldPiece").elementName);

		for (int i = 0; i < 120; i++) data.OpenElement(powerD);
		// 121 opens cap the count at 99.
		Assert.Equal(99, data.GetOpenElement(powerD).count);
		data.openElementList.ForEach(e => { e.addEffect = "power"; e.addEffectParam = 0.25f; });
		// Two open elements with addEffect power at 0.25 each add up to 0.5.
		Assert.Equal(0.5f, data.GetElementAddParam("power"));
		Assert.Equal(0, data.GetElementAddParam("speed"));

		// 98 closes bring 99 down to 1, and the next close removes the element.
		for (int i = 0; i < 98; i++) data.CloseElement(powerD);
		Assert.Equal(1, data.GetOpenElement(powerD).count);
		data.CloseElement(powerD);
		Assert.Null(data.GetOpenElement(powerD));
	}

	[Fact]
	public void Points_TmpPointsResetFlushAndSortByPriority()
	{
		WaterGameSystemData game = StartGame();
		game.GetTmpGamePoint("Earth").pointNum = 2;
		game.Reset();
		// Reset leaves only the Point entry.
		Assert.Equal("Point", Assert.Single(game.tmpGamePoint).pointName);
		game.GetTmpGamePoint("Earth").pointNum = 4;
		game.GetTmpGamePoint("Book").pointNum = 1;
		game.GetTmpGamePoint("Point").pointNum = 30;
		game.SortTmpGamePoint();
		// The order is by priority, not by count: Earth with 4 still follows Book with 1.
		Assert.Equal(new[] { "Point", "Book", "Earth" }, game.tmpGamePoint.Select(p => p.pointName));

		game.FlushTmpGamePoint();
		game.saveData.Sort();
		Assert.Equal(new[] { "Point", "Book", "Earth" }, game.saveData.pointList.Select(p => p.pointName));
		Assert.Equal(30, game.saveData.GetGamePoint("Point"));
		// Flushing keeps Earth's priority, 7.
		Assert.Equal(7, game.saveData.GetGamePointObj("Earth").sortPriority);
	}

	[Fact]
	public void Pause_TogglesOnlyWhilePlaying_ForcedPauseStopsGameTime()
	{
		WaterGameSystemData game = StartGame();
		// Without an argument Pause toggles only while playing, so at Title nothing changes.
		game.Pause();
		Assert.Equal(GameState.Title, game.state);
		game.Pause(true);
		Assert.True(game.IsPause());
		Assert.Equal(0, Time.timeScale);
		game.Pause();
		Assert.Equal(GameState.Playing, game.state);
		Assert.Equal(1, Time.timeScale);
		game.Pause();
		EngineHost.Step();
		// A paused step advances no time, since the stub's Time multiplies by timeScale 0.
		Assert.Equal(0, Time.deltaTime);
		game.Pause(false);
		Assert.Equal(GameState.Playing, game.state);
	}

	[Fact]
	public void Achievements_ReportOnlyWhatTheDataEarned()
	{
		WaterGameSystemData game = StartGame();
		// Signing in first lets the stub keep reported progress.
		GPGSUtility.Authenticate();
		Assert.False(game.CheckProgress());
		Assert.Empty(Social.reportedProgress);

		game.saveData.OpenElement(game.shopItemData.GetParamFromType("WorldPiece"));
		game.saveData.AddGamePoint("SpaceShuttle", 1, 6);
		game.saveData.AddGamePoint("Tank", 0, 5);
		// An opened WorldPiece and one SpaceShuttle point earn their achievements; Tank at 0
		// points does not, and each is reported at 100.
		Assert.True(game.CheckProgress());
		Assert.Equal(new[] { "YOUR_ACHIEVEMENT_ID_SPACE_SHUTTLE", "YOUR_ACHIEVEMENT_ID_WORLD_PIECE" }, Social.reportedProgress.Keys.OrderBy(k => k));
		Assert.All(Social.reportedProgress.Values, v => Assert.Equal(100, v));
	}
}
