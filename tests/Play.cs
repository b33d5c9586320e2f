// Plays the game through the example's commands, as a player at the keyboard would.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state and Data are static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play {

	static Dictionary<Dancer, int> strikes = new Dictionary<Dancer, int>();

	// The program started anew: Data as a fresh process has it, then the title's first frames.
	public static void NewGame() {
		Data.initiated = false;
		Data.firstMap = false;
		Game.Start();
		Do("wait 0.1");
	}

	// A new game up to the first stage's ritual, with its book still open.
	public static GameManager Ritual() {
		NewGame();
		Do("click Start", "wait 0.1", "click Stage0", "wait 0.1");
		return Get<GameManager>("GameManager");
	}

	public static void Do(params string[] commands) {
		foreach (string command in commands) {
			Game.Run(command);
		}
	}

	public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

	public static string Sprite(string name) => Get<SpriteRenderer>(name).sprite.name;

	public static Dancer Dancer(Data.DancerType type) => Host.All<Dancer>().First(d => d.myType == type);

	public static float Stamina(Dancer dancer) => dancer.staminaBar.transform.localScale.x;

	// Strikes the dancer's next key of its pair, then lets 0.3 s pass in all.
	public static void Strike(params Dancer[] dancers) {
		List<char> keys = new List<char>();
		foreach (Dancer dancer in dancers) {
			int done = strikes.GetValueOrDefault(dancer);
			strikes[dancer] = done + 1;
			keys.Add(dancer.listeningKeys[done % 2]);
		}
		Do("press " + string.Join(" ", keys), "wait 0.28");
	}

	// Every 0.3 s strikes the dancer of the type to hype, and the others while they are under half,
	// so that only that type passes 100 and is hyped.
	public static void Dance(Data.DancerType hyped, float seconds) {
		for (int i = 0; i < Math.Round(seconds / 0.3f); i++) {
			Strike(Host.All<Dancer>().Where(d => d.myType == hyped || Stamina(d) < 0.5f).ToArray());
		}
	}
}
