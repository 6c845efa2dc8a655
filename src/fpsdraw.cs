using UnityEngine;
/// <summary>
/// Needs a Text on this object and a WorldManager in the scene. Sets the text every frame.
/// </summary>
public class fpsdraw : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

			/*  テキストを更新  */
			GetComponent<UnityEngine.UI.Text>().text = "FPS:" + SingletonMonoBehaviour<WorldManager>.Instance.GetFPS().ToString();
	}
}
