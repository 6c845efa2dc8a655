using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// シーン遷移・終了・FPS計測 (シーンをまたいで残る)
/// </summary>
public class WorldManager : SingletonMonoBehaviour<WorldManager> {

	private Stack<string> sceneHistory = new Stack<string>();
	private int frameCount;
	private float elapsed;
	private int fps;

	protected override void Awake () {
		base.Awake();
		DontDestroyOnLoad(gameObject);
	}

	void Update () {
		// 1秒ごとにフレーム数を数える
		frameCount++;
		elapsed += Time.unscaledDeltaTime;
		if (elapsed >= 1.0f) {
			fps = (int)(frameCount / elapsed + 0.5f);
			frameCount = 0;
			elapsed = 0;
		}
	}

	public int GetFPS () {
		return fps;
	}

	// 今のシーンを覚えてから遷移
	public void LoadSceneRequest (string sceneName) {
		sceneHistory.Push(SceneManager.GetActiveScene().name);
		SceneManager.LoadScene(sceneName);
	}

	// 前のシーンへ戻る。戻り先がなければ終了
	public void RequestReturnSequence () {
		if (sceneHistory.Count > 0) {
			SceneManager.LoadScene(sceneHistory.Pop());
		} else {
			RequestQuit();
		}
	}

	// 広告があればインタースティシャルを出してから終了
	public void RequestQuit () {
		adsManager ads = (adsManager)FindObjectOfType(typeof(adsManager));
		if (ads != null) {
			ads.StartCoroutine(ads.RequestUnityInterstitialAndQuit());
		} else {
			Application.Quit();
		}
	}
}
