// Stand-in for the rest of the Unity engine API that the game's scripts call: values, time,
// saved preferences, the device, components and assets. Not Unity: a plain stand-in. Art assets are
// blank placeholders, and device calls write one line saying what the device would have done.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3 (0, 0, 0);
		public static Vector3 forward => new Vector3 (0, 0, 1);
		public Vector3 normalized {
			get {
				float length = (float)Math.Sqrt (x * x + y * y + z * z);
				return length > 1e-5f ? this * (1 / length) : zero;
			}
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
		public override string ToString () => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity => new Quaternion (0, 0, 0, 1);

		// Unity's order: about z, then x, then y.
		public static Quaternion Euler (float x, float y, float z) => Axis (0, 1, 0, y) * Axis (1, 0, 0, x) * Axis (0, 0, 1, z);

		static Quaternion Axis (float ax, float ay, float az, float degrees)
		{
			double half = degrees * Math.PI / 360;
			float s = (float)Math.Sin (half);
			return new Quaternion (ax * s, ay * s, az * s, (float)Math.Cos (half));
		}

		internal static Quaternion Inverse (Quaternion q) => new Quaternion (-q.x, -q.y, -q.z, q.w);

		public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion (
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			Quaternion r = q * new Quaternion (v.x, v.y, v.z, 0) * Inverse (q);
			return new Vector3 (r.x, r.y, r.z);
		}

		public Vector3 eulerAngles => new Vector3 (
			Degrees (Math.Asin (Math.Clamp (2 * (w * x - y * z), -1f, 1f))),
			Degrees (Math.Atan2 (2 * (w * y + x * z), 1 - 2 * (x * x + y * y))),
			Degrees (Math.Atan2 (2 * (w * z + x * y), 1 - 2 * (x * x + z * z))));

		static float Degrees (double radians)
		{
			float d = (float)(radians * 180 / Math.PI) % 360;
			return d < 0 ? d + 360 : d;
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a = 1)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color red => new Color (1, 0, 0);
		public static Color black => new Color (0, 0, 0);
	}

	public static class Mathf
	{
		public static int FloorToInt (float f) => (int)Math.Floor (f);
		public static float Lerp (float a, float b, float t) => a + (b - a) * Math.Clamp (t, 0f, 1f);

		// Takes the short way across the 0/360 wrap.
		public static float LerpAngle (float a, float b, float t)
		{
			float delta = ((b - a) % 360 + 540) % 360 - 180;
			return a + delta * Math.Clamp (t, 0f, 1f);
		}
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random ();

		// The maximum is excluded.
		public static int Range (int min, int max) => max > min ? random.Next (min, max) : min;
	}

	/// <summary>Scaled time: deltaTime and the clock that WaitForSeconds and InvokeRepeating read.</summary>
	public static class Time
	{
		public static float deltaTime;
		public static float timeScale = 1;
		internal static double time;
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class AsyncOperation
	{
		public bool isDone;
		public float progress;
	}

	/// <summary>Saved preferences, kept in memory. A missing key reads 0 or "".</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object> ();

		public static int GetInt (string key) => prefs.TryGetValue (key, out object v) ? (int)v : 0;
		public static void SetInt (string key, int value) => prefs [key] = value;
		public static float GetFloat (string key) => prefs.TryGetValue (key, out object v) ? (float)v : 0;
		public static void SetFloat (string key, float value) => prefs [key] = value;
		public static string GetString (string key) => prefs.TryGetValue (key, out object v) ? (string)v : "";
		public static void SetString (string key, string value) => prefs [key] = value;
		public static void DeleteAll () => prefs.Clear ();
	}

	public enum RuntimePlatform { WindowsEditor = 7, Android = 11 }

	/// <summary>
	/// The platform property is fixed at Android here on any machine, unlike Unity, which reports
	/// the platform the player runs on.
	/// </summary>
	public static class Application
	{
		// The game is made for Android.
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static void OpenURL (string url) => Console.WriteLine ("[device] opens " + url);
		public static void Quit () => Console.WriteLine ("[device] quits the application");
	}

	public enum FullScreenMovieControlMode { Hidden = 3 }

	public static class Handheld
	{
		public static void PlayFullScreenMovie (string path, Color bgColor, FullScreenMovieControlMode controlMode) =>
			Console.WriteLine ("[device] plays the movie " + path + " full screen, controls " + controlMode);
	}

	public static class Debug
	{
		public static void Log (object message) => Console.WriteLine (message);
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public static class RenderSettings
	{
		public static Material skybox;
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
	}

	public class Collider : Component
	{
	}

	public class Animator : Behaviour
	{
		Dictionary<string, bool> parameters = new Dictionary<string, bool> ();

		public bool GetBool (string name) => parameters.TryGetValue (name, out bool value) && value;
		public void SetBool (string name, bool value) => parameters [name] = value;
		// A trigger stays set until a state consumes it; there is no state machine here.
		public void SetTrigger (string name) => parameters [name] = true;
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying;

		public void Play () => isPlaying = true;
		public void Pause () => isPlaying = false;
		public void Stop () => isPlaying = false;
	}

	public class Camera : Behaviour
	{
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Shader shader;
		public Color color;

		public Material (Shader shader)
		{
			this.shader = shader;
		}
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader carrying that name in this stub, unlike Unity, which returns
		/// null when no such shader exists.
		/// </summary>
		public static Shader Find (string name) => new Shader { name = name };
	}

	public class Texture : Object
	{
	}

	public class Sprite : Object
	{
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		// There is no physics scene here: nothing is hit.
		public static RaycastHit[] RaycastAll (Vector3 origin, Vector3 direction, float maxDistance) => new RaycastHit[0];
	}

	public class HeaderAttribute : Attribute
	{
		/// <summary>
		/// The header text is dropped in this stub, unlike Unity, which keeps it in the attribute's
		/// header field.
		/// </summary>
		public HeaderAttribute (string header)
		{
		}
	}

	public class SerializeField : Attribute
	{
	}

	public class HideInInspector : Attribute
	{
	}

	public class ExecuteInEditMode : Attribute
	{
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public float fillAmount = 1;
		public Color color;
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex;
	}

	public enum LoadSceneMode { Single }

	/// <summary>
	/// Loads happen at the end of the frame: every object that DontDestroyOnLoad did not keep is
	/// destroyed, then sceneLoaded lets the host build the scene, then its objects wake.
	/// </summary>
	public static class SceneManager
	{
		static int active = -1;
		static int? pending;
		static AsyncOperation operation;

		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetActiveScene () => new Scene { buildIndex = active };

		public static void LoadScene (int sceneBuildIndex) => pending = sceneBuildIndex;

		public static AsyncOperation LoadSceneAsync (int sceneBuildIndex)
		{
			pending = sceneBuildIndex;
			return operation = new AsyncOperation ();
		}

		internal static void Flush ()
		{
			if (pending == null)
				return;
			active = pending.Value;
			pending = null;
			foreach (GameObject go in Engine.all.ToArray ())
				if (!go.transform.parent && !go.kept)
					Object.Kill (go);
			Engine.loading = true;
			try {
				sceneLoaded?.Invoke (GetActiveScene (), LoadSceneMode.Single);
			} finally {
				Engine.loading = false;
			}
			// Objects built by sceneLoaded wake only after it returns, unlike Unity, where a
			// loaded scene's objects run Awake and OnEnable before sceneLoaded is called.
			foreach (GameObject go in Engine.all.ToArray ())
				Engine.Awaken (go);
			if (operation != null) {
				operation.isDone = true;
				operation.progress = 1;
				operation = null;
			}
		}
	}
}

namespace UnityEngine.Advertisements
{
	// GamePlay only has a using line for this namespace.
	public static class Advertisement
	{
	}
}

namespace UnityStandardAssets.CrossPlatformInput
{
	// GamePlay only has a using line for this namespace.
	public static class CrossPlatformInputManager
	{
	}
}
