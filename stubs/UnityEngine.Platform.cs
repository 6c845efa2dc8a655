// Stand-in for Unity's player services (Time, Input, Screen, Camera, Application, Debug, Social,
// scenes), its 2D physics, audio and renderer components, and its UI Image and Text. Not Unity's
// code: only the members the game calls, doing that work on .NET; nothing is drawn or played.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static int frameCount { get; private set; }
		/// <summary>
		/// Fixed at 0.02 here; in Unity fixedDeltaTime is a settable property that only defaults to
		/// 0.02.
		/// </summary>
		public const float fixedDeltaTime = 0.02f;

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
		}

		internal static void Reset()
		{
			timeScale = 1;
			deltaTime = unscaledDeltaTime = time = 0;
			frameCount = 0;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		public static int touchCount { get { return EngineHost.touches.Count; } }
		public static Touch GetTouch(int index) { return EngineHost.touches[index]; }
		/// <summary>
		/// Only button 0 can read as down in this stub; Unity also reports the right and middle
		/// buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && EngineHost.mouseDown; }
		public static Vector3 mousePosition { get { return EngineHost.mousePosition; } }
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1080;
		public static int height { get; internal set; } = 1920;
		public static float dpi { get; internal set; } = 480;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			Debug.Log("Screen.SetResolution " + width + " x " + height + (fullscreen ? " fullscreen" : " windowed"));
		}
	}

	/// <summary>An orthographic camera: world units map to screen pixels through Screen's size.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		/// <summary>
		/// Takes the first MainCamera-tagged object with a Camera without checking that it is
		/// enabled, where Unity picks the first enabled one.
		/// </summary>
		public static Camera main {
			get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}

		Vector3 PixelsPerUnit()
		{
			float perUnit = Screen.height * 0.5f / orthographicSize;
			return new Vector3(perUnit, perUnit, 1);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = Vector3.Scale(position - transform.position, PixelsPerUnit());
			return new Vector3(p.x + Screen.width * 0.5f, p.y + Screen.height * 0.5f, p.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 s = PixelsPerUnit();
			Vector3 p = position - new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);
			return transform.position + new Vector3(p.x / s.x, p.y / s.y, p.z);
		}
	}

	public enum RuntimePlatform { OSXPlayer, WindowsPlayer, LinuxPlayer }

	public enum SystemLanguage
	{
		Dutch, English, Finnish, French, German, Greek, Italian, Japanese, Latvian, Lithuanian,
		Portuguese, Slovak, Slovenian, Spanish, Unknown
	}

	public static class Application
	{
		static readonly Dictionary<string, SystemLanguage> languages = new Dictionary<string, SystemLanguage> {
			{ "nl", SystemLanguage.Dutch }, { "en", SystemLanguage.English }, { "fi", SystemLanguage.Finnish },
			{ "fr", SystemLanguage.French }, { "de", SystemLanguage.German }, { "el", SystemLanguage.Greek },
			{ "it", SystemLanguage.Italian }, { "ja", SystemLanguage.Japanese }, { "lv", SystemLanguage.Latvian },
			{ "lt", SystemLanguage.Lithuanian }, { "pt", SystemLanguage.Portuguese }, { "sk", SystemLanguage.Slovak },
			{ "sl", SystemLanguage.Slovenian }, { "es", SystemLanguage.Spanish },
		};

		public static string persistentDataPath {
			get { Directory.CreateDirectory(EngineHost.persistentDataPath); return EngineHost.persistentDataPath; }
		}

		/// <summary>
		/// Languages without an entry here, Korean among them, give Unknown, where Unity would name
		/// them.
		/// </summary>
		public static SystemLanguage systemLanguage {
			get {
				SystemLanguage language;
				return languages.TryGetValue(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName, out language) ? language : SystemLanguage.Unknown;
			}
		}

		public static RuntimePlatform platform {
			get {
				if (OperatingSystem.IsWindows()) return RuntimePlatform.WindowsPlayer;
				return OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
			}
		}

		/// <summary>
		/// Only sets a flag for the host; Unity closes the player.
		/// </summary>
		public static void Quit()
		{
			Debug.Log("Application.Quit");
			EngineHost.quitRequested = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void Log(object message, Object context) { Console.WriteLine(message); }
	}

	/// <summary>The engine's local social platform: it signs the local user in and keeps reported progress.</summary>
	public static class Social
	{
		public static readonly LocalUser localUser = new LocalUser();
		/// <summary>Host side: progress kept per achievement id.</summary>
		public static readonly Dictionary<string, double> reportedProgress = new Dictionary<string, double>();

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (localUser.authenticated) reportedProgress[achievementID] = progress;
			callback(localUser.authenticated);
		}
	}

	public class LocalUser
	{
		/// <summary>Host side: when set, sign-in is refused.</summary>
		public bool refuseSignIn;
		public bool authenticated { get; internal set; }

		public void Authenticate(Action<bool> callback)
		{
			authenticated = !refuseSignIn;
			callback(authenticated);
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float mass = 1;

		/// <summary>ForceMode2D.Force: the force acts over one fixed physics step.</summary>
		public void AddForce(Vector2 force)
		{
			// Velocity changes at once here, where Unity applies the force during the next physics
			// step.
			velocity = (Vector3)velocity + (Vector3)force * (Time.fixedDeltaTime / mass);
		}
	}

	public class Collider2D : Behaviour
	{
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 offset;
		public Vector2 size = Vector2.one;

		public override Bounds bounds {
			get { return new Bounds(transform.position + Vector3.Scale(offset, transform.lossyScale), Vector3.Scale(size, transform.lossyScale)); }
		}
	}

	public class Renderer : Component
	{
		public string sortingLayerName = "Default";
	}

	public class AudioClip : Object { }
	public class Texture2D : Object { }
	public class ScriptableObject : Object { }
	public enum CursorMode { Auto, ForceSoftware }

	public class AudioSource : Behaviour
	{
		/// <summary>Host side: how many one-shots were played.</summary>
		public int oneShots;

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			oneShots++;
			Debug.Log("AudioSource.PlayOneShot " + (clip == null ? "(none)" : clip.name));
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
	}

	public class Image : Graphic { }

	public class Text : Graphic
	{
		public string text = "";
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		/// <summary>Destroys every object not kept by DontDestroyOnLoad; scene files are not loaded.</summary>
		public static void LoadScene(string sceneName)
		{
			// Roots are destroyed and the active scene renamed at once, where Unity finishes a
			// scene load in the next frame.
			foreach (GameObject go in EngineHost.objects.ToList()) {
				if (go.live && go.transform.parent == null && !go.keptOnLoad) Object.Destroy(go);
			}
			EngineHost.activeScene = sceneName;
		}

		public static Scene GetActiveScene() { return new Scene { name = EngineHost.activeScene }; }
	}
}
