// Stand-in for the Unity engine's player loop, not the engine: the host (example/, tests) starts
// scene 0, steps frames and quits; scripts get Awake, OnEnable, Start, Update and OnDestroy as in
// the engine, private ones included.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> destroys = new List<Object>();
		internal static int pendingScene = -1;
		static Action<int> buildScene;
		static bool loading;

		/// <summary>
		/// buildScene makes the objects of a scene; every OnEnable runs after it, before any Start.
		/// </summary>
		public static void Start(Action<int> buildScene)
		{
			Engine.buildScene = buildScene;
			Load(0);
		}

		public static void Frame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			List<MonoBehaviour> live = Live();
			foreach (MonoBehaviour b in live)
			{
				if (!b.started && !b.destroyed)
				{
					b.started = true;
					Send(b, "Start");
				}
			}
			foreach (MonoBehaviour b in live)
			{
				if (b.started && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy)
				{
					Send(b, "Update");
				}
			}
			while (destroys.Count > 0)
			{
				Object o = destroys[0];
				destroys.RemoveAt(0);
				DestroyNow(o);
			}
			if (pendingScene >= 0)
			{
				foreach (GameObject go in objects.ToArray())
				{
					if (go.transform.parent == null && !go.kept)
					{
						DestroyNow(go);
					}
				}
				Load(pendingScene);
			}
		}

		/// <summary>
		/// Ends the game: every object is destroyed, so OnDestroy runs, then PlayerPrefs are saved.
		/// </summary>
		public static void Quit()
		{
			foreach (GameObject go in objects.ToArray())
			{
				DestroyNow(go);
			}
			destroys.Clear();
			pendingScene = -1;
			PlayerPrefs.Save();
		}

		public static IEnumerable<GameObject> All()
		{
			return objects.ToArray();
		}

		static void Load(int scene)
		{
			pendingScene = -1;
			loading = true;
			buildScene(scene);
			loading = false;
			foreach (GameObject go in objects.ToArray())
			{
				Awaken(go);
			}
		}

		static List<MonoBehaviour> Live()
		{
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (GameObject go in objects)
			{
				if (go.activeInHierarchy)
				{
					foreach (Component c in go.components)
					{
						if (c is MonoBehaviour b && b.awoken && b.enabled)
						{
							live.Add(b);
						}
					}
				}
			}
			return live;
		}

		internal static void Awaken(GameObject go)
		{
			if (loading || go.destroyed || !go.activeInHierarchy)
			{
				return;
			}
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour b && !b.awoken)
				{
					b.awoken = true;
					Send(b, "Awake");
					Send(b, "OnEnable");
				}
			}
			foreach (Transform t in go.transform)
			{
				Awaken(t.gameObject);
			}
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed)
			{
				return;
			}
			if (o is GameObject go)
			{
				foreach (Transform t in go.transform)
				{
					DestroyNow(t.gameObject);
				}
				foreach (Component c in go.components.ToArray())
				{
					DestroyNow(c);
				}
				go.destroyed = true;
				objects.Remove(go);
				if (go.transform.parentT != null)
				{
					go.transform.parentT.children.Remove(go.transform);
				}
				return;
			}
			Component component = (Component)o;
			component.destroyed = true;
			component.gameObject.components.Remove(component);
			if (component is MonoBehaviour b && b.awoken)
			{
				Send(b, "OnDestroy");
			}
		}

		/// <summary>
		/// Calls the script's method of that name with the value, or with no value; an exception is
		/// logged and the game goes on, as in the engine. False when the script has no such method.
		/// </summary>
		internal static bool Send(MonoBehaviour b, string methodName, object value = null)
		{
			foreach (MethodInfo m in b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (m.Name != methodName || ps.Length > 1)
				{
					continue;
				}
				object[] args = ps.Length == 0 ? new object[0] : new object[] { value ?? (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) };
				try
				{
					m.Invoke(b, args);
				}
				catch (TargetInvocationException e)
				{
					Debug.LogError(e.InnerException);
				}
				return true;
			}
			return false;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>
		/// At the end of the frame every object not kept by DontDestroyOnLoad is destroyed and the
		/// host builds the scene again; statics survive.
		/// </summary>
		public static void LoadScene(int sceneBuildIndex)
		{
			Engine.pendingScene = sceneBuildIndex;
		}
	}
}
