using UnityEngine;

/// <summary>
/// Holds no state or logic, only Unity's empty lifecycle hooks.
/// </summary>
public class AdsBanner : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
