using UnityEngine;

public class returnButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// sceneName comes from the argument set on the button's click event.
	/// </summary>
	public void LoadSceneRequest(string sceneName)
	{
		SingletonMonoBehaviour<WorldManager>.Instance.LoadSceneRequest(sceneName);
	}

	public void EscapeSequence()
	{
		SingletonMonoBehaviour<WorldManager>.Instance.RequestReturnSequence();
	}
}
