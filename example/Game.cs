/*
 * The example: does for the game what the engine would, and no more. It registers the scenes that
 * Scenes.cs builds, loads "title" and runs frames of 1/60 s as its input asks, one command a line,
 * until the input ends or the game quits:
 *   wait S       run frames for S seconds
 *   press K...   the keys K (letters, or escape) go down in the next frame, which then runs
 *   click NAME   click the active object NAME (a stage on the map, or a button), then run a frame
 *   show         print what the active objects show
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Game {

	const float FrameTime = 1 / 60f;

	static void Main() {
		Start();
		string line;
		while ((line = Console.ReadLine()) != null && Run(line)) {
		}
	}

	public static void Start() {
		Host.Reset();
		Host.Register("title", Scenes.Title);
		Host.Register(Data.MAPNAME, Scenes.Map);
		Host.Register(Data.RITUALNAME, Scenes.Ritual);
		Host.Load("title");
	}

	// Runs one command; false once the game has quit.
	public static bool Run(string line) {
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words.FirstOrDefault()) {
			case "wait":
				int frames = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / FrameTime);
				for (int i = 0; i < frames && !Host.quit; i++) {
					Host.Frame(FrameTime);
				}
				break;
			case "press":
				Host.Press(words.Skip(1).ToArray());
				Host.Frame(FrameTime);
				break;
			case "click":
				Click(string.Join(" ", words.Skip(1)));
				Host.Frame(FrameTime);
				break;
			case "show":
				Console.Write(Host.Show());
				break;
			case null:
				break;
			default:
				Console.WriteLine("commands: wait S, press K..., click NAME, show");
				break;
		}
		return !Host.quit;
	}

	static void Click(string name) {
		GameObject target = GameObject.Find(name);
		if (target != null && Scenes.clicks.TryGetValue(target, out Action click)) {
			click();
		} else {
			Console.WriteLine("nothing to click: " + name);
		}
	}
}
