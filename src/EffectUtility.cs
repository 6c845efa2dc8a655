using UnityEngine;

/// <summary>
/// エフェクト用Utility
/// </summary>
public static class EffectUtility
{
	// 子も含めた全Rendererのソートレイヤーを設定
	public static void SetSortInLayer (GameObject obj, string layerName) {
		foreach (Renderer r in obj.GetComponentsInChildren<Renderer>()) {
			r.sortingLayerName = layerName;
		}
	}

	// 大きさを倍率で変更
	public static void Scaling (GameObject obj, float scale) {
		obj.transform.localScale = obj.transform.localScale * scale;
	}
}
