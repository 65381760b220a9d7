using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one shared world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as a player does, in the example's scenes, with a save folder of its own.
/// </summary>
static class Play {
	public static void NewGame() {
		Engine.Reset();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "car-game-tests", Guid.NewGuid().ToString("N"));
		Scenes.Register();
	}

	public static void Garage() {
		NewGame();
		Application.LoadLevel("carselect");
		Engine.Frame();
	}

	/// <summary>
	/// The garage, where fit may change the car's data, then the level.
	/// </summary>
	public static GameRunCtrl Race(int mode = Main.STORY, Action<CarData> fit = null, string level = Scenes.Level) {
		Garage();
		Main.GetSingle().mode = mode;
		if (fit != null) fit(Main.GetSingle().nowcarData);
		Application.LoadLevel(level);
		Engine.Frame();
		return Main.GetSingle().gameRunctrl;
	}

	/// <summary>
	/// Runs frames; with a car, the host moves it from its wheel motors first, as Unity's physics would.
	/// </summary>
	public static void Frames(int count, CarCtrl drive = null) {
		for (int i = 0; i < count; i++) {
			if (drive) Scenes.Drive(drive);
			Engine.Frame();
		}
	}

	/// <summary>
	/// Ends the run with the car at x and opens the results, as GameRunUI's delayed call does.
	/// </summary>
	public static AttackCompleteMenu Results(GameRunCtrl run, float x, int kills) {
		run.car.transform.position = new Vector3(x, 0, 0);
		Engine.Frame();
		run.monsterKill = kills;
		run.SetGameState(GameRunCtrl.gameover);
		run.gameRunUi.attackMenu.gameObject.SendMessage("Show");
		return run.gameRunUi.attackMenu.GetComponent<AttackCompleteMenu>();
	}
}
