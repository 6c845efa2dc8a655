using UnityEngine;

/// <summary>
/// tap2 のゲーム状態
/// </summary>
public class tap2sys : MonoBehaviour
{
	public Vector3 m_lastPos;
	public int m_score;
	public int m_difficulty;
	public int m_lastEvaluation;	// 0:なし 1:SUPER 2:GREAT 3:GOOD 4:BAD 5,6:POOR
	public int m_OKcubeNum;
	public bool m_isStartGame;
}
