using UnityEngine;

public class quitButton : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Hook for a UI Button. Needs a WorldManager in the scene.
	/// </summary>
	public void OnClickQuit()
	{
		SingletonMonoBehaviour<WorldManager>.Instance.RequestQuit();
	}
}
