using UnityEngine;

/// <summary>
/// キャラクター出現管理 (ゲームオーバーフラグのみ)
/// </summary>
public class AppearChara : MonoBehaviour {
	public static bool gameoverFlg;
}
