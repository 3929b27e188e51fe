/*
 * Drives the game from console lines: Start loads preferences, builds scene 0 and steps one frame,
 * then Run handles each line. Click and pick act on the Game object and end with one more frame;
 * wait only steps frames and look prints the active tree. End of input quits the engine as the
 * quit command does, so preferences get saved either way.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: builds scene 0, runs frames and turns typed commands into the clicks,
/// picks and waits of a player.
/// </summary>
public static class Host
{
	/// <summary>
	/// One frame's length; wait turns seconds into frames of it, e.g. 1 second is 30 frames.
	/// </summary>
	public const float Step = 1f / 30;
	public const string Help = "commands: click NAME [number|true|false|PATH], pick PATH VALUE, wait SECONDS, look, quit";

	static void Main(string[] args)
	{
		Start(args.Length > 0 ? args[0] : null);
		Console.WriteLine(Help);
		string line;
		while ((line = Console.ReadLine()) != null && Run(line, Console.Out))
		{
		}
		// After the quit command Run has already called Engine.Quit, so only end of input needs it
		// here.
		if (line == null)
		{
			Engine.Quit();
		}
	}

	/// <summary>
	/// Starts the game; PlayerPrefs are read from prefsFile and saved there on quit.
	/// </summary>
	public static void Start(string prefsFile)
	{
		if (prefsFile != null)
		{
			PlayerPrefs.Load(prefsFile);
		}
		Engine.Start(Scene.Build);
		// This first frame runs Start on the scripts awakened while loading, before any command
		// arrives.
		Engine.Frame(Step);
	}

	/// <summary>
	/// Runs one command; false once the game has quit.
	/// </summary>
	public static bool Run(string line, TextWriter output)
	{
		string[] words = line.Trim().Split(' ', 2);
		string rest = words.Length > 1 ? words[1] : string.Empty;
		switch (words[0])
		{
			case "click":
				string[] a = rest.Split(' ', 2);
				GameObject.Find("Game").SendMessage(a[0], a.Length > 1 ? Arg(a[1]) : null);
				break;
			case "pick":
				// The value follows the last space, so the path before it may hold spaces, e.g.
				// "Canvas/Settings/VolumeSlider 0.5".
				int cut = rest.LastIndexOf(' ');
				GameObject go = cut < 0 ? null : GameObject.Find(rest.Substring(0, cut));
				if (go == null || !Scene.messages.ContainsKey(go))
				{
					output.WriteLine("nothing to pick there");
					return true;
				}
				Pick(go, rest.Substring(cut + 1));
				break;
			case "wait":
				// Rounds to whole frames, e.g. 0.1 seconds is 3 frames; zero or less runs none.
				for (int i = (int)Math.Round(float.Parse(rest, CultureInfo.InvariantCulture) / Step); i > 0; i--)
				{
					Engine.Frame(Step);
				}
				return true;
			case "look":
				Look(output);
				return true;
			case "quit":
				Engine.Quit();
				return false;
			default:
				output.WriteLine(Help);
				return true;
		}
		// Click and pick end here: one frame lets the scripts' Update react before the next
		// command.
		Engine.Frame(Step);
		return true;
	}

	static object Arg(string arg)
	{
		if (bool.TryParse(arg, out bool b))
		{
			return b;
		}
		if (int.TryParse(arg, out int i))
		{
			return i;
		}
		return GameObject.Find(arg);
	}

	/// <summary>
	/// The value is set first, so the message is sent once the control already holds it; Hide
	/// closes the dropdown's list.
	/// </summary>
	static void Pick(GameObject go, string value)
	{
		if (go.GetComponent<Dropdown>() != null)
		{
			go.GetComponent<Dropdown>().value = int.Parse(value);
			go.GetComponent<Dropdown>().Hide();
		}
		if (go.GetComponent<Toggle>() != null)
		{
			go.GetComponent<Toggle>().isOn = bool.Parse(value);
		}
		if (go.GetComponent<Slider>() != null)
		{
			go.GetComponent<Slider>().value = float.Parse(value, CultureInfo.InvariantCulture);
		}
		GameObject.Find("Game").SendMessage(Scene.messages[go]);
	}

	/// <summary>
	/// Every active object's path, with its text, chosen option or shown sprite.
	/// </summary>
	public static void Look(TextWriter output)
	{
		foreach (GameObject go in Engine.All().Where(g => g.transform.parent == null))
		{
			Look(go.transform, output);
		}
	}

	static void Look(Transform t, TextWriter output)
	{
		GameObject go = t.gameObject;
		if (go.activeSelf)
		{
			string shown = string.Empty;
			Text text = go.GetComponent<Text>();
			Dropdown drop = go.GetComponent<Dropdown>();
			SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
			// One suffix per object: text wins over the dropdown's chosen option, which wins over
			// a shown sprite.
			if (text != null)
			{
				shown = " \"" + text.text + "\"";
			}
			else if (drop != null && drop.options.Count > drop.value)
			{
				shown = " [" + drop.options[drop.value].text + "]";
			}
			else if (sprite != null && sprite.enabled && sprite.sprite != null)
			{
				shown = " <" + sprite.sprite.name + ">";
			}
			output.WriteLine(Scene.Path(t) + shown);
			foreach (Transform child in t)
			{
				Look(child, output);
			}
		}
	}
}
