/*
 * Makes the camera follow the play: each LateUpdate eases it toward tap2sys's last position plus
 * the starting offset, and after the player dies it eases toward the player instead, with the
 * horizontal offset removed.
 */
using UnityEngine;

public class tap2Camera : MonoBehaviour
{

    public GameObject target;
	public GameObject tap2sys;
	public tap2Player playerInfo;

    Vector3 offset = Vector3.zero;

	// Use this for initialization
	public void Start ()
	{
        tap2sys = GameObject.Find("tap2sys");
        target = GameObject.Find ("tap2player");
		playerInfo = target.GetComponent < tap2Player > ();
        // Keeps the initial spacing between camera and player.
        offset = transform.position - target.transform.position;
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	void LateUpdate ()
	{
				var playerPos = transform.position;
				if (!playerInfo.IsDead ()) {
						// Averaging with the current position and then lerping by 0.05 moves the
						// camera 2.5% of the way to the goal each frame.
						playerPos = (tap2sys.GetComponent < tap2sys > ().m_lastPos + offset + playerPos) / 2;
						playerPos = Vector3.LerpUnclamped (transform.position, playerPos, 0.05f);
				} else {
						playerPos = (target.transform.position + (offset - new Vector3 (offset.x, 0, 0)) + playerPos) / 2;
						playerPos = Vector3.LerpUnclamped (transform.position, playerPos, 0.05f);
				}
				transform.position = playerPos;
	}
}
