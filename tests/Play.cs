using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game as the example does, from a fresh start: the game's statics as a new process has
/// them, no saved preferences unless the test sets them before Start.
/// </summary>
public abstract class Play : IDisposable
{
	static List<KeyValuePair<FieldInfo, object>> statics;
	protected readonly StringWriter log = new StringWriter();
	readonly TextWriter error = Console.Error;

	[ModuleInitializer]
	internal static void TakeStatics()
	{
		statics = typeof(Main).Assembly.GetTypes()
			.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			.Where(f => !f.IsLiteral && !f.IsInitOnly)
			.Select(f => new KeyValuePair<FieldInfo, object>(f, f.GetValue(null))).ToList();
	}

	protected Play()
	{
		Engine.Quit();
		PlayerPrefs.Load(null);
		Console.SetError(log);
	}

	public void Dispose()
	{
		PlayerPrefs.Load(null);
		Engine.Quit();
		Console.SetError(error);
	}

	protected static void Start(string prefsFile = null)
	{
		foreach (KeyValuePair<FieldInfo, object> s in statics)
		{
			s.Key.SetValue(null, s.Value is IList list ? Activator.CreateInstance(list.GetType(), list) : s.Value);
		}
		Time.time = 0;
		UnityPurchasing.paying = false;
		Host.Start(prefsFile);
	}

	/// <summary>
	/// Quits, so the game saves, and starts again as a new process.
	/// </summary>
	protected static void Restart()
	{
		Engine.Quit();
		Start();
	}

	protected static string Do(params string[] commands)
	{
		StringWriter screen = new StringWriter();
		foreach (string c in commands)
		{
			Host.Run(c, screen);
		}
		return screen.ToString();
	}

	protected static Transform Find(string path)
	{
		return Scene.Find(path);
	}

	protected static string Text(string path)
	{
		return Find(path).GetComponent<Text>().text;
	}

	protected static bool Active(string path)
	{
		Transform t = Find(path);
		return t != null && t.gameObject.activeInHierarchy;
	}

	protected static Main Main
	{
		get { return Main.main; }
	}

	protected static AudioClip Played
	{
		get { return Main.GetComponent<AudioSource>().lastPlayed; }
	}

	protected static Mast[] Cards(string names)
	{
		return names.Split(' ').Select(n => Main.masts.First(m => m.sprite.name == n)).ToArray();
	}

	/// <summary>
	/// Deals a Poker Sense hand with these nine cards: the first two are put away, the next two
	/// become the hand, the last five are the board; the picks are made and the preflop shown.
	/// </summary>
	protected static void Deal(string nine, long stake = 100)
	{
		if (stake != 100)
		{
			Do("pick Canvas/Lobby/Dropdown " + Array.IndexOf(new long[] { 100, 200, 500, 1000 }, stake));
		}
		Do("click StartGame");
		Cards(nine).CopyTo(Main.allm, 0);
		Do("wait 2", "click SelOnStart Root/Pos1", "click SelOnStart Root/Pos2", "click SelOnStart Root/Pos3", "click SelOnStart Root/Pos4", "wait 1");
	}
}
