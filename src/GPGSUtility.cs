using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;

#if UNITY_ANDROID
public class GPGSUtilityOptions
{
	public Action successDelegate;
	public Action failedDelegate;
}

public class GPGSUtility : MonoBehaviour {
#region AndroidFunctions
    public static void Authenticate(GPGSUtilityOptions options = null)
    {
		if (!Social.localUser.authenticated)
		{
			PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
			PlayGamesPlatform.InitializeInstance(config);
			PlayGamesPlatform.Activate();
			Social.localUser.Authenticate((bool success) => {
				if (success){
					if (options != null && options.successDelegate != null)
					{
						options.successDelegate();
					}
				}
				else{
					if (options != null && options.failedDelegate != null)
					{
						options.failedDelegate();
					}
				}
			});
		}
		else
		{
			if (options != null && options.successDelegate != null)
			{
				options.successDelegate();
			}
		}
    }
#endregion

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
#endif // UNITY_ANDROID
