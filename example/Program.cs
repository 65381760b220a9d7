// The start: plays the host's part for one story run, garage to race to results and back, and prints
// what the game shows. The first argument, if any, is the folder the game saves into.
using System;
using UnityEngine;

if (args.Length > 0) Application.persistentDataPath = args[0];
// Register maps scene names to builders and adds the prefabs, so it must come before the first
// LoadLevel.
Scenes.Register();
Application.LoadLevel("carselect");
Engine.Frame();
Garage("Garage");
EngineUpLevelSprite engine = GameObject.Find("EngineUp").GetComponent<EngineUpLevelSprite>();
engine.GetComponent<tk2dButton>().Down();
// Tier 1 is the v8, which MiniData prices at 300 and leaves locked.
Scenes.Tap(engine.broad.list[1]);
// NeedMoreCash parks itself at y -10000 and Show moves it to 0, so a y of 0 means the purchase was
// refused.
Console.WriteLine("Tap on the v8: " + (GameObject.Find("NeedMoreCash").transform.localPosition.y == 0 ? "Need more cash!" : "bought"));

Application.LoadLevel(Scenes.Level);
Engine.Frame();
// Taken before the race, so that boxes destroyed later can be found in this array.
GameObject[] boxes = GameObject.FindGameObjectsWithTag("Box");
GameRunCtrl run = Main.GetSingle().gameRunctrl;
GameRunUI ui = run.gameRunUi;
Console.WriteLine("Level " + Application.loadedLevelName + ": state " + run.gameState + ", car " + run.car.name + " with moto " + run.car.moto + " and fuel " + ui.fuelTxt.Text);
Engine.Run(0.7f);
Console.WriteLine("Message: " + ui.infoText.Text);
ui.accelerateButton.Down();
Console.WriteLine("Accelerate pressed: state " + run.gameState);
// The 5000-frame cap ends the loop even if the state never leaves run.
for (int frame = 1; run.gameState == GameRunCtrl.run && frame < 5000; frame++) {
	Scenes.Drive(run.car);
	Engine.Frame();
	for (int i = 0; i < boxes.Length; i++) {
		// A destroyed box tests false but is not null. Setting it to null makes each break print
		// only once.
		if (boxes[i] || boxes[i] is null) continue;
		boxes[i] = null;
		Console.WriteLine("  the car breaks a box at x " + run.car.transform.position.x.ToString("0.0") + ": " + run.breakBoxlist.Count + " pieces fly");
	}
	if (frame % 100 == 0) Console.WriteLine("  at x " + run.car.transform.position.x.ToString("0.0") + ", speed " + run.car.rigidbody2D.velocity.x.ToString("0.0") + ", fuel " + ui.fuelTxt.Text);
}
ui.accelerateButton.Up();
Engine.Run(0.5f);
Console.WriteLine("State " + run.gameState + ", message: " + ui.infoText.Text);
// Read before the results so that the later line can print what the race paid.
int money = Main.GetSingle().money;
// Driving goes on until something sets Time.timeScale to 0, for at most 1000 frames.
for (int frame = 0; Time.timeScale > 0 && frame < 1000; frame++) {
	Scenes.Drive(run.car);
	Engine.Frame();
}
Console.WriteLine("The car stopped at x " + run.car.transform.position.x.ToString("0.0") + ", distance " + ui.distan.ToString("0.000") + " of the level");
AttackCompleteMenu results = ui.attackMenu.GetComponent<AttackCompleteMenu>();
// The results text is printed twice, a second apart, so both the counting and the final figures
// show.
Engine.Run(1f);
Console.WriteLine("Results counting up: " + results.text.Text.Replace("\n", ", "));
Engine.Run(1f);
Console.WriteLine("Results (paid " + (Main.GetSingle().money - money) + "): " + results.text.Text.Replace("\n", ", "));

Scenes.Tap(results.garageButton);
Engine.Frame();
Garage("Back in the garage");
engine = GameObject.Find("EngineUp").GetComponent<EngineUpLevelSprite>();
// The v8 is tapped again, now after the race's payout.
Scenes.Tap(engine.broad.list[1]);
Garage("Tap on the v8");
return 0;

// Prints one garage line: the money, the fitted engine sprite, the next price, then each tier's
// texts.
static void Garage(string title) {
	EngineUpLevelSprite engine = GameObject.Find("EngineUp").GetComponent<EngineUpLevelSprite>();
	Console.Write(title + ": money $" + Main.ReturnMoneytxt(Main.GetSingle().money) + ", engine " + engine.image.spriteName + ", next " + engine.moneyText.Text + ", board:");
	foreach (ModuleItem module in engine.broad.list) Console.Write(" [" + module.infoText.Text + " " + module.titleText.Text + module.lockMoneyText.Text + "]");
	Console.WriteLine();
}
