/*
 * Turns a tap or left click into a water shot when it lands inside this object's box collider and
 * above the top edge of the tab bar. Each frame Update recomputes the box's screen-space bounds
 * and the tab bar's top edge. It then checks up to two newly begun touches, or a mouse press when
 * no finger is down, and passes a firing point and an effect point to the WaterShooter.
 */
using UnityEngine;

public class TouchArea : MonoBehaviour {
	[SerializeField] private WaterShooter waterShooterObject;

	private BoxCollider2D boxCol;
	private Vector2 boxColOffset = new Vector2();
	private Vector2 boxColSize = new Vector2();
	private Vector2 boxColMin = new Vector2();
	private Vector2 boxColMax = new Vector2();

	private float limitY;

	[SerializeField] private GameObject canvas;
	[SerializeField] private GameObject tabBar;

	// Use this for initialization
	void Start () {
		boxCol = GetComponent<BoxCollider2D>();
	}
	
	// Update is called once per frame
	void Update () {
		boxColOffset = boxCol.offset;
		boxColSize = boxCol.size;
		// The box corners are the transform position plus or minus half the collider size times
		// the local scale, and the collider offset and rotation are not applied; for example,
		// position x 0, size 4 and scale 2 give x from -4 to 4.
		boxColMin.x = boxCol.transform.position.x - boxColSize.x * 0.5f * boxCol.transform.localScale.x;
		boxColMin.y = boxCol.transform.position.y - boxColSize.y * 0.5f * boxCol.transform.localScale.y;
		boxColMax.x = boxCol.transform.position.x + boxColSize.x * 0.5f * boxCol.transform.localScale.x;
		boxColMax.y = boxCol.transform.position.y + boxColSize.y * 0.5f * boxCol.transform.localScale.y;
		boxColMin = Camera.main.WorldToScreenPoint(boxColMin);
		boxColMax = Camera.main.WorldToScreenPoint(boxColMax);

		Vector3 localPos;
		var tabBarTransform = tabBar.GetComponent<RectTransform>();
		localPos = tabBarTransform.position;
		// Moves from the pivot to the rect's top-right corner, so with pivot y 0.5, height 100 and
		// scale 1 the top lies 50 units above the position; only the y value is kept, as the lower
		// bound for taps.
		localPos.x += tabBarTransform.rect.width * tabBarTransform.lossyScale.x * (1.0f - tabBarTransform.pivot.x);
		localPos.y += tabBarTransform.rect.height * tabBarTransform.lossyScale.y * (1.0f - tabBarTransform.pivot.y);
		limitY = localPos.y;

		int touchNum = Input.touchCount;
		// Only the first two touches are read in any frame.
		touchNum = Mathf.Clamp(touchNum, 0, 2);
		for (int i = 0; i < touchNum; i++) {
			Touch t = Input.GetTouch(i);
			if (t.phase == TouchPhase.Began) {
				var pos = t.position;
				if (boxColMin.x < pos.x && pos.x < boxColMax.x
				    && (limitY < pos.y && pos.y < boxColMax.y)) {
					Vector3 tapPos = Camera.main.ScreenToWorldPoint(pos);
					Vector3 eff = tapPos;
					// The effect spawns at the tap point clamped into the collider's world bounds,
					// while the shot origin keeps the tap's x at this object's height.
					eff.x = Mathf.Clamp(eff.x, boxCol.bounds.min.x, boxCol.bounds.max.x);
					eff.y = Mathf.Clamp(eff.y, boxCol.bounds.min.y, boxCol.bounds.max.y);
					eff.z = 0;
					Vector3 shootPos = tapPos;
					shootPos.y = this.gameObject.transform.position.y;
					shootPos.z = 0;
					waterShooterObject.ShootWaterFlow(shootPos, eff);
				}
			}
			if (t.phase == TouchPhase.Moved) {
			}
			if (t.phase == TouchPhase.Ended) {
			}
		}
		// Mouse input is only read when no finger is touching.
		if (Input.touchCount == 0) {
			if (Input.GetMouseButtonDown(0)) {
				Vector3 pos = Input.mousePosition;
				if (boxColMin.x < pos.x && pos.x < boxColMax.x
				    && limitY < pos.y && pos.y < boxColMax.y) {
					Vector3 tapPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
					Vector3 eff = tapPos;
					eff.x = Mathf.Clamp(eff.x, boxCol.bounds.min.x, boxCol.bounds.max.x);
					eff.y = Mathf.Clamp(eff.y, boxCol.bounds.min.y, boxCol.bounds.max.y);
					eff.z = 0;
					Vector3 shootPos = tapPos;
					shootPos.y = this.gameObject.transform.position.y;
					shootPos.z = 0;
					waterShooterObject.ShootWaterFlow(shootPos, eff);
				}
			}
		}
	}

}
