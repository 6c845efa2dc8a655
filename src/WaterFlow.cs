using UnityEngine;

public class WaterFlow : MonoBehaviour {
	[SerializeField]
	private float lifetimeMax;

	private float lifetime;

	// Use this for initialization
	void Start () {

		lifetime = 0;
	}
	
	// Update is called once per frame
	void Update () {
		// After lifetimeMax seconds the object is scheduled for destruction 0.2 s later; resetting
		// lifetime keeps Destroy from being requested every frame meanwhile.
		lifetime += Time.deltaTime;
		if (lifetime > lifetimeMax) {
			Destroy(gameObject, 0.2f);
			lifetime = 0;
		}
	}

	void OnTriggerEnter2D (Collider2D col) {
		if (col.gameObject.tag == "Ball") {
		}
	}
}
