using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 画面全体のフェード (このオブジェクトのImageを使う)
/// </summary>
public class ScreenFadeManager : SingletonMonoBehaviour<ScreenFadeManager> {

	Coroutine fadeCoroutine;

	// 指定色から透明へフェードイン
	public void FadeIn (float time, Color color) {
		if (fadeCoroutine != null) { StopCoroutine(fadeCoroutine); }
		fadeCoroutine = StartCoroutine(Fade(time, color));
	}

	IEnumerator Fade (float time, Color color) {
		Image image = GetComponent<Image>();
		image.enabled = true;
		for (float elapsed = 0; elapsed < time; elapsed += Time.deltaTime) {
			color.a = 1.0f - elapsed / time;
			image.color = color;
			yield return null;
		}
		color.a = 0;
		image.color = color;
		image.enabled = false;
	}
}
