/// <summary>
/// ゲームの状態
/// </summary>
public enum GameState
{
	Title,
	Playing,
	Pause
}
