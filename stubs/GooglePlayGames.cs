// Stand-in for the Google Play Games plug-in: no Google service is reached. Sign-in goes through
// the engine stand-in's Social.localUser.
using UnityEngine;

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
		}
	}
}

namespace GooglePlayGames
{
	public static class PlayGamesPlatform
	{
		public static bool activated;

		public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration config) { }

		public static void Activate()
		{
			activated = true;
			Debug.Log("PlayGamesPlatform activated");
		}
	}
}
