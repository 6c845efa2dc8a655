// The water game's main scene, built from the game's classes with their serialized fields set as
// the scene would set them. Missing art is a blank placeholder (no sprites, sounds or textures).
using System;
using System.IO;
using System.Linq;
using AdstirMraid;
using AdstirMraid.Ads;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class WaterScene
{
	/// <summary>A data asset from the files shipped with the game.</summary>
	public static T LoadAsset<T>(string fileName)
	{
		return JsonMapper.ToObject<T>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", fileName)));
	}

	/// <summary>Components are added and set while the object is inactive, so Awake sees the fields.</summary>
	static GameObject Make(string name, Action<GameObject> setup, params Type[] components)
	{
		GameObject go = new GameObject(name, components);
		go.SetActive(false);
		setup(go);
		go.SetActive(true);
		return go;
	}

	static GameObject UI(string name, Transform parent, params Type[] components)
	{
		GameObject go = new GameObject(name, new[] { typeof(RectTransform) }.Concat(components).ToArray());
		go.transform.SetParent(parent);
		return go;
	}

	public static void Build()
	{
		GameObject cam = new GameObject("Main Camera", typeof(Camera));
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 0, -10);
		new GameObject("ScreenFadeManager", typeof(Image), typeof(ScreenFadeManager));
		new GameObject("WorldManager", typeof(WorldManager), typeof(PcSetting));
		Make("WaterGameSystemData", go => {
			WaterGameSystemData data = go.AddComponent<WaterGameSystemData>();
			data.gamePointData = LoadAsset<GamePointData>("GamePointData.json");
			data.shopItemData = LoadAsset<ShopItemData>("ShopItemData.json");
			data.gameTextData = LoadAsset<GameTextData>("GameTextData.json");
		});
		new GameObject("ScreenCover", typeof(Image), typeof(ScreenCover));

		// Screen-space overlay canvas: positions in pixels of the 640 x 960 window PcSetting sets.
		GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
		RectTransform tabBar = (RectTransform)UI("TabBar", canvas.transform, typeof(Image)).transform;
		tabBar.pivot = new Vector2(0.5f, 0);
		tabBar.sizeDelta = new Vector2(640, 100);
		tabBar.position = new Vector3(320, 0, 0);
		UI("FPS", canvas.transform, typeof(Text), typeof(fpsdraw));

		GameObject effect = EngineHost.Prefab("WaterEffect", typeof(WaterFlow), typeof(Renderer));
		effect.tag = "Effect";
		EngineHost.SetField(effect.GetComponent<WaterFlow>(), "lifetimeMax", 0.5f);
		GameObject shooter = new GameObject("WaterShooter", typeof(AudioSource), typeof(WaterShooter));
		EngineHost.SetField(shooter.GetComponent<WaterShooter>(), "effectPrefabs", effect);
		EngineHost.SetField(shooter.GetComponent<WaterShooter>(), "audioClip1", new AudioClip { name = "water" });

		GameObject area = new GameObject("TouchArea", typeof(BoxCollider2D), typeof(TouchArea));
		area.GetComponent<BoxCollider2D>().size = new Vector2(6.4f, 10);
		EngineHost.SetField(area.GetComponent<TouchArea>(), "waterShooterObject", shooter.GetComponent<WaterShooter>());
		EngineHost.SetField(area.GetComponent<TouchArea>(), "canvas", canvas);
		EngineHost.SetField(area.GetComponent<TouchArea>(), "tabBar", tabBar.gameObject);

		foreach (Vector3 p in new[] { new Vector3(-1, 1, 0), new Vector3(1, 1, 0), new Vector3(0, 3, 0) }) {
			GameObject ball = new GameObject("Ball", typeof(Rigidbody2D));
			ball.tag = "Ball";
			ball.transform.position = p;
		}

		GameObject banner = EngineHost.Prefab("Banner", typeof(AdstirPlugin));
		GameObject ads = new GameObject("adsManager", typeof(AdstirInterstitialPlugin), typeof(adsManager));
		ads.GetComponent<adsManager>().m_bannerPrefab = banner;

		// The pause menu is kept across scene loads, and so are the scene buttons on it.
		GameObject menu = new GameObject("pauseMenu", typeof(pauseMenu));
		UI("StartButton", menu.transform, typeof(titleButton));
		UI("ReturnButton", menu.transform, typeof(returnButton));
		UI("QuitButton", menu.transform, typeof(quitButton));
	}

	/// <summary>One line of what the scene shows.</summary>
	public static string Status()
	{
		WaterGameSystemData data = WaterGameSystemData.Instance;
		fpsdraw fps = (fpsdraw)UnityEngine.Object.FindObjectOfType(typeof(fpsdraw));
		string balls = string.Join(" ", GameObject.FindGameObjectsWithTag("Ball").Select(
			b => b.transform.position + " v=" + b.GetComponent<Rigidbody2D>().velocity));
		return "scene=" + SceneManager.GetActiveScene().name
			+ " state=" + (data == null ? "-" : data.state.ToString())
			+ " fps=" + (fps == null ? "-" : fps.GetComponent<Text>().text)
			+ " effects=" + GameObject.FindGameObjectsWithTag("Effect").Length
			+ " balls: " + (balls.Length == 0 ? "-" : balls);
	}
}
