// Stand-in for the Unity engine, not the engine: time, screen, camera, platform, log, saved
// preferences, assets, sound, animation and 2D ray casts, as far as the game's scripts call them.
// Nothing is drawn or played; AudioSource only remembers the last clip it was asked to play.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float time, deltaTime;
	}

	public static class Screen
	{
		public static int width = 720, height = 1280;
		public static bool fullScreen;
	}

	public enum RuntimePlatform { Android, IPhonePlayer }
	public enum SystemLanguage { English }

	/// <summary>
	/// The game runs as the Android player, not in the editor, in English.
	/// </summary>
	public static class Application
	{
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform { get { return true; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL " + url);
		}
	}

	/// <summary>
	/// Writes to standard error, so standard output stays the host's screen.
	/// </summary>
	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
	}

	/// <summary>
	/// Typed values per key, kept in memory and, when the host names a file, saved there on Save.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs = new Dictionary<string, object>();
		static string file;

		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static int GetInt(string key) { return prefs.TryGetValue(key, out object v) && v is int i ? i : 0; }
		public static float GetFloat(string key) { return prefs.TryGetValue(key, out object v) && v is float f ? f : 0f; }
		public static string GetString(string key) { return prefs.TryGetValue(key, out object v) && v is string s ? s : string.Empty; }
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { prefs.Remove(key); }
		public static void DeleteAll() { prefs.Clear(); }

		/// <summary>
		/// Reads the file the host names, where Save will write.
		/// </summary>
		public static void Load(string path)
		{
			file = path;
			prefs.Clear();
			if (!File.Exists(path))
			{
				return;
			}
			foreach (string line in File.ReadAllLines(path))
			{
				string[] p = line.Split('\t');
				prefs[p[1]] = p[0] == "int" ? int.Parse(p[2]) : p[0] == "float" ? float.Parse(p[2], CultureInfo.InvariantCulture) : (object)p[2];
			}
		}

		public static void Save()
		{
			if (file == null)
			{
				return;
			}
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> p in prefs)
			{
				string type = p.Value is int ? "int" : p.Value is float ? "float" : "string";
				lines.Add(type + "\t" + p.Key + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture));
			}
			File.WriteAllLines(file, lines);
		}
	}

	public class Sprite : Object { }
	public class AudioClip : Object { }

	public class TextAsset : Object
	{
		public string text { get; private set; }

		public TextAsset(string text)
		{
			this.text = text;
		}
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public bool enabled = true;
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		public AudioClip lastPlayed;

		public void PlayOneShot(AudioClip clip)
		{
			if (enabled && gameObject.activeInHierarchy)
			{
				lastPlayed = clip;
			}
		}
	}

	public class Animation : Behaviour
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Canvas : Behaviour
	{
		public bool overrideSorting;
	}

	/// <summary>
	/// An orthographic camera; the host's main camera is tagged MainCamera.
	/// </summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		public static Camera main
		{
			get
			{
				GameObject[] cams = GameObject.FindGameObjectsWithTag("MainCamera");
				return cams.Length > 0 ? cams[0].GetComponent<Camera>() : null;
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float h = orthographicSize * 2, w = h * Screen.width / Screen.height;
			return new Vector3(c.x + (p.x / Screen.width - 0.5f) * w, c.y + (p.y / Screen.height - 0.5f) * h, c.z + p.z);
		}
	}

	public class Collider2D : Behaviour { }

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
	}

	public static class Physics2D
	{
		/// <summary>
		/// The nearest active circle collider the ray from origin along direction passes through.
		/// </summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			RaycastHit2D hit = new RaycastHit2D();
			float len = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
			float best = float.MaxValue;
			foreach (GameObject go in Engine.objects)
			{
				CircleCollider2D c = go.GetComponent<CircleCollider2D>();
				if (c == null || !c.enabled || !go.activeInHierarchy)
				{
					continue;
				}
				Vector2 to = (Vector2)c.transform.position - origin;
				float along = (to.x * direction.x + to.y * direction.y) / len;
				float r = c.radius * c.transform.lossyScale.x;
				float off = to.x * to.x + to.y * to.y - along * along;
				if (along >= 0 && off <= r * r && along < best)
				{
					best = along;
					hit.collider = c;
				}
			}
			return hit;
		}
	}

	public class HideInInspector : Attribute { }
	public class ExecuteInEditMode : Attribute { }
}
