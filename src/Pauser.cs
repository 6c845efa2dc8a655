using UnityEngine;

/// <summary>
/// ゲーム時間の停止と再開
/// </summary>
public static class Pauser
{
	public static void Pause () {
		Time.timeScale = 0;
	}

	public static void Resume () {
		Time.timeScale = 1;
	}
}
