using UnityEngine;

public class titleButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// The scene name is fixed here, so renaming that scene means changing this string.
	/// </summary>
	public void OnStartGame()
	{
		//シングルトンクラスの呼び出し
		SingletonMonoBehaviour<WorldManager>.Instance.LoadSceneRequest("testGame0_stageSelect");
	}
}
