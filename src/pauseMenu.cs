using UnityEngine;

public class pauseMenu : MonoBehaviour {

	void Start () {
		// Repeats the Awake call, so this object persists across scene loads.
		DontDestroyOnLoad(this.gameObject);
	}

	void Awake () {
		//今のオブジェクトを削除しない。
		DontDestroyOnLoad(this.gameObject);
	}

	// Update is called once per frame
	void Update () {

	}

	public void OnDestroy(){
		print ("pauseMenu::onDestroy");

	}
}
