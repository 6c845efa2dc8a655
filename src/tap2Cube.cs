using UnityEngine;

/// <summary>
/// tap2 のキューブ
/// </summary>
public class tap2Cube : MonoBehaviour
{
	// 評価ごとの色 (0:なし 1:SUPER 2:GREAT 3:GOOD 4:BAD 5,6:POOR)
	public static Color GetEvaluationColor (int evaluation)
	{
		switch (evaluation) {
		case 1: return new Color(1.0f, 0.85f, 0.0f);
		case 2: return new Color(1.0f, 0.4f, 0.0f);
		case 3: return new Color(0.2f, 0.8f, 0.2f);
		case 4: return new Color(0.3f, 0.5f, 1.0f);
		case 5:
		case 6: return new Color(0.5f, 0.5f, 0.5f);
		default: return Color.white;
		}
	}
}
