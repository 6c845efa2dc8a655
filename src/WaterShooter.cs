/*
 * Fires a water shot by playing a sound, spawning an effect and pushing every object tagged "Ball"
 * away from the shot point with a force that falls off with squared distance. Shots do nothing
 * unless the state is Playing and the game-over flag is clear.
 */
using UnityEngine;

public class WaterShooter : MonoBehaviour {
	[SerializeField]
	private GameObject		effectPrefabs;
	[SerializeField]
	private AudioClip		audioClip1;
	private AudioSource		audioSource;
	[SerializeField]
	private string layerName = "foreground";

	// 威力の設定
	[SerializeField]
	private float powerBase = 370;
	[SerializeField]
	private float powerCoefficient = 0.23f;
	[SerializeField]
	private float powerMin = 1;
	[SerializeField]
	private float powerMax = 680;

	// Use this for initialization
	void Start () {
		audioSource = this.gameObject.GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
	}


	public void ShootWaterFlow (Vector3 pos, Vector3 effPos) {
		if (WaterGameSystemData.Instance.state != GameState.Playing) { return; }
		if (!AppearChara.gameoverFlg) {
			if(WaterGameSystemData.Instance.saveData.soundMode == 0) {
				audioSource.PlayOneShot(audioClip1, 1.0F);
			}

			GameObject eff = Instantiate(effectPrefabs);
			eff.transform.localPosition = effPos;

			EffectUtility.SetSortInLayer(eff, layerName);
			EffectUtility.Scaling(eff, 0.5f);

			AddForceToAroundObjects(pos);
		}
	}

	void AddForceToAroundObjects (Vector3 pos) {
		// 全ての侵食体を検索する。
		float dis = 0;
		GameObject[] waterBalls = GameObject.FindGameObjectsWithTag("Ball");
		foreach (GameObject w in waterBalls) {
			dis = Vector3.Distance(w.transform.position, pos);
			// A zero distance is set to 0.01 to avoid dividing by zero, and the force then clamps
			// to the maximum.
			if (dis <= 0) {
				dis = 0.01f;
			}

			// With a rate of 1 and a distance of 2, the force is 370/(4*0.23) ≈ 402, inside the
			// range; at a distance of 1 it is ≈ 1609, which is clamped to 680.
			float shootNumber = Mathf.Clamp(powerBase * WaterGameSystemData.Instance.basePowerRate 
			                                / (dis * dis * powerCoefficient), 
			                                powerMin * WaterGameSystemData.Instance.basePowerRate, 
			                                powerMax * WaterGameSystemData.Instance.basePowerRate);
			// 水を発射する方向を計算。
			Vector3 vec = w.transform.position - pos;
			Vector3 power = vec.normalized * shootNumber;
			Rigidbody2D rb = w.GetComponent<Rigidbody2D>();
			// Tagged objects that have no Rigidbody2D are not pushed.
			if (rb != null) {
				rb.AddForce(power);
			}
		}
	}

	public GameObject CreateCharacter (GameObject charaPrefab) {
		GameObject newChara = Instantiate(charaPrefab);
		newChara.transform.localPosition = Vector3.zero;
		return newChara;
	}

}
