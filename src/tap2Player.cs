using UnityEngine;

/// <summary>
/// tap2 のプレイヤー
/// </summary>
public class tap2Player : MonoBehaviour
{
	[SerializeField]
	private bool m_isDead;

	public bool IsDead ()
	{
		return m_isDead;
	}
}
