/*
 * Drives whole races through the Play helpers and checks the car, HUD, fuel, nitro, end-of-run
 * rules and saved results a player would see. Each test starts a fresh game with its own save
 * folder, so saved keys such as the attack count and best distance begin empty. Frames are fixed
 * steps, and the championship clock shows 50 frames make one second, which the timings below rely
 * on. Play.Race calls fit on the garage's CarData before the level loads, so fit changes what the
 * car is built from, not the spawned car.
 */
using UnityEngine;
using Xunit;

public class RaceTests {
	[Fact]
	public void RaceStartBuildsTheFittedCarAtTheStart() {
		// The fit turns on saw, gun and nitro and raises the gas level one step; that gives the
		// fuel of 15 checked below, against the 10 an unfitted car gets in the other tests.
		GameRunCtrl run = Play.Race(fit: d => { d.weaponEquip = true; d.nowweaponLevel = 1; d.gunEquip = true; d.boostEquip = true; d.nowgasLevel = 1; });
		CarCtrl car = run.car;
		Assert.Equal("mini(Clone)", car.name);
		Assert.Equal(15f, car.fuel);
		Assert.Equal(30f, car.moto);
		Assert.Equal(15f, car.maxSpeed);
		Assert.Equal("saw2(Clone)", car.sawCtrl.name);
		Assert.NotNull(car.gun.GetComponent<GunCtrl>());
		Assert.Equal("nos(Clone)", car.nos.name);
		// The car spawns at x 5, and later tests measure distance from this point.
		Assert.Equal(5f, car.transform.position.x);
		Assert.Same(car.transform, run.carCamera.player);
		Assert.Equal(new Vector2(run.carCamera.xMargin, run.carCamera.yMargin), car.cameraAnchor);
		Assert.Equal(0f, run.maxdistan);
		// A new save holds 0.01 as the level's best distance, while the run's own best starts at
		// zero.
		Assert.Equal(0.01f, ES2.Load<float>("story.txt?tag=level1maxdistance"));
		Assert.Equal(GameRunCtrl.ready, run.gameState);
		Assert.Same(car, run.gameRunUi.car);
		Assert.True(AudioController.IsPlaying("music"));
	}

	[Fact]
	public void CarBuildGivesEachWheelSprungBodiesThatItsSpriteFollows() {
		CarCtrl car = Play.Race().car;
		Assert.Equal(2, car.suspensions.Count);
		for (int i = 0; i < 2; i++) {
			GameObject body = car.wheelBodyList[i], suspension = car.suspensions[i].gameObject;
			Assert.Equal(8, body.layer);
			Assert.Equal(8, suspension.layer);
			Assert.Equal(0.35f, body.GetComponent<CircleCollider2D>().radius);
			Assert.Equal(2f, body.GetComponent<CircleCollider2D>().sharedMaterial.friction);
			Assert.Same(car.rigidbody2D, suspension.GetComponent<SpringJoint2D>().connectedBody);
			Assert.Equal(0.5f, suspension.GetComponent<SpringJoint2D>().distance);
			SliderJoint2D slider = suspension.GetComponent<SliderJoint2D>();
			Assert.True(slider.useLimits);
			Assert.Equal(-0.5f, slider.limits.min);
			Assert.Same(body.rigidbody2D, car.suspensions[i].connectedBody);
			Assert.Equal("wheel1", car.wheels[i].GetComponent<tk2dSprite>().spriteName);
			Assert.Same(suspension.transform, car.wheels[i].transform.parent);
		}
		Assert.Equal(-90f, car.moveTorque);
		// Moving a wheel body must drag its sprite along on the next frame, because the sprite
		// hangs under the suspension, not under the body.
		car.wheelBodyList[0].transform.position = new Vector3(8, -1.2f, 0);
		Engine.Frame();
		Assert.Equal(8f, car.wheels[0].transform.position.x, 3);
		Assert.Equal(-1.2f, car.wheels[0].transform.position.y, 3);
		// Three units up is past the slider's reach, so the sprite's local height is expected to
		// stop at 0.1 instead of following.
		car.wheelBodyList[0].transform.position = new Vector3(8, 3, 0);
		Engine.Frame();
		Assert.Equal(0.1f, car.wheels[0].transform.localPosition.y, 3);
		// Building a second time must not add a second set of wheels.
		car.StupCar();
		Assert.Equal(2, car.suspensions.Count);
		Assert.Equal(2, car.wheelBodyList.Count);
	}

	[Fact]
	public void WheelRadiusComesFromItsLevelElseTheMeshElseTheSprite() {
		// Wheel level 2 sets the radius to 0.4 instead of the 0.35 default.
		CarCtrl car = Play.Race(fit: d => d.nowwheelLevel = 2).car;
		Assert.Equal(0.4f, car.wheelBodyList[0].GetComponent<CircleCollider2D>().radius, 4);
		CarCtrl plain = ((GameObject)Object.Instantiate(Resources.Load("Car/mini/mini"))).GetComponent<CarCtrl>();
		foreach (GameObject w in plain.wheels) {
			Object.Destroy(w.GetComponent<tk2dSprite>());
			w.AddComponent<SpriteRenderer>().sprite = new Sprite { rect = new Rect(0, 0, 64, 64) };
		}
		// Destroy takes effect at the end of a frame, so the frame runs before CreatCar to leave
		// only the SpriteRenderer; a 64-pixel square sprite then gives a radius of 0.32.
		Engine.Frame();
		plain.CreatCar();
		Assert.Equal(0.32f, plain.wheelBodyList[0].GetComponent<CircleCollider2D>().radius, 4);
	}

	[Fact]
	public void MiniGameCarHasNoPhysicsAndAHarmlessGun() {
		Play.NewGame();
		Main.GetSingle().nowcarData = Scenes.MiniData();
		Main.GetSingle().nowcarData.gunEquip = true;
		CarCtrl car = ((GameObject)Object.Instantiate(Resources.Load("Car/mini/mini"))).GetComponent<CarCtrl>();
		car.FixData();
		// StupCar(true) builds the mini-game car: no suspension joints, a kinematic body, and
		// neither gun script, even though gunEquip is set.
		car.StupCar(true);
		Engine.Frame();
		Assert.Empty(car.suspensions);
		Assert.True(car.rigidbody2D.isKinematic);
		Assert.Null(car.gun.GetComponent<GunCtrl>());
		Assert.Null(car.gun.GetComponent<GunCtrl2>());
	}

	[Fact]
	public void HeldAcceleratorDrivesTheWheelsAndBurnsFuel() {
		GameRunCtrl run = Play.Race();
		CarCtrl car = run.car;
		run.gameRunUi.accelerateButton.Down();
		Assert.Equal(GameRunCtrl.run, run.gameState);
		// Ten frames of 0.02 s burn 0.2 fuel, so 10 falls to 9.8; fuel drains one unit per second
		// of held throttle.
		Play.Frames(10, car);
		foreach (HingeJoint2D hinge in car.suspensions) {
			Assert.Equal(-3000f, hinge.motor.motorSpeed);
			Assert.Equal(30f, hinge.motor.maxMotorTorque);
		}
		Assert.Equal(9.8f, car.fuel, 3);
		Assert.Equal(1.1f, car.motoaudio.pitch, 3);
		Assert.True(car.transform.position.x > 5.2f);
		// Releasing the throttle zeroes the motors and stops the burn, and the engine pitch falls
		// back from 1.1 to 1.0.
		run.gameRunUi.accelerateButton.Up();
		Play.Frames(5, car);
		Assert.All(car.suspensions, hinge => Assert.Equal(0f, hinge.motor.motorSpeed));
		Assert.Equal(9.8f, car.fuel, 3);
		Assert.Equal(1.0f, car.motoaudio.pitch, 3);
		// A speed of 40 is clamped to the car's top speed of 15 within one frame.
		car.rigidbody2D.velocity = new Vector2(40, 0);
		Engine.Frame();
		Assert.Equal(15f, car.rigidbody2D.velocity.magnitude, 3);
		// A sideways tilt of 0.5 gives a spin of -0.2; with the car rolled 10 degrees and the
		// throttle held, the expected spin is -1.8 instead.
		Input.acceleration = new Vector3(0.5f, 0, 0);
		Engine.Frame();
		Assert.Equal(-0.2f, car.rigidbody2D.angularVelocity, 3);
		Input.acceleration = Vector3.zero;
		car.rigidbody2D.angularVelocity = 0;
		car.transform.rotation = Quaternion.Euler(0, 0, 10);
		run.gameRunUi.accelerateButton.Down();
		Engine.Frame();
		Assert.Equal(-1.8f, car.rigidbody2D.angularVelocity, 3);
	}

	[Fact]
	public void FuelBurnsOnlyInARunWithTheThrottleHeld() {
		GameRunCtrl run = Play.Race();
		// Setting gaspress without pressing the button leaves the state at ready, so no fuel
		// burns; after gameover it still burns none.
		run.car.gaspress = 1;
		Play.Frames(10);
		Assert.Equal(10f, run.car.fuel);
		run.SetGameState(GameRunCtrl.gameover);
		Play.Frames(10);
		Assert.Equal(10f, run.car.fuel);
	}

	[Fact]
	public void BoostPushesUntilItsTimeRunsOut() {
		GameRunCtrl run = Play.Race(fit: d => d.boostEquip = true);
		CarCtrl car = run.car;
		// The nitro button also starts the run.
		run.gameRunUi.boostButton.Down();
		Assert.Equal(GameRunCtrl.run, run.gameState);
		Assert.True(car.boostOpen);
		Assert.True(AudioController.IsPlaying("nos"));
		// A push of 50 is held near 20, above the normal 15, while nitro is on, and gravity
		// doubles.
		car.rigidbody2D.velocity = new Vector2(50, 0);
		Play.Frames(10);
		Assert.Equal(2f, car.rigidbody2D.gravityScale);
		// Ten frames use 0.2 of the 3 seconds of nitro.
		Assert.Equal(2.8f, car.boostTime, 3);
		Assert.InRange(car.rigidbody2D.velocity.magnitude, 19f, 23f);
		Assert.NotNull(run.carCamera.tkcamera.GetComponent<iTween>());
		// 150 more frames pass the 3-second total, so nitro shuts itself off, gravity returns to 1
		// and the shaken camera ends centred.
		Play.Frames(150);
		Assert.False(car.boostOpen);
		Assert.False(AudioController.IsPlaying("nos"));
		Assert.Equal(1f, car.rigidbody2D.gravityScale);
		Assert.Null(run.carCamera.tkcamera.GetComponent<iTween>());
		Assert.Equal(Vector3.zero, run.carCamera.tkcamera.transform.localPosition);
		Assert.Equal("Out of nitro !", run.gameRunUi.infoText.Text);
	}

	[Fact]
	public void BoostNeedsTheKitAndStopsOnRelease() {
		GameRunCtrl run = Play.Race();
		// Without the kit the button does nothing, not even start the run.
		run.gameRunUi.boostButton.Down();
		Assert.Equal(GameRunCtrl.ready, run.gameState);
		Assert.False(run.car.boostOpen);
		run = Play.Race(fit: d => d.boostEquip = true);
		run.gameRunUi.boostButton.Down();
		Play.Frames(5);
		run.gameRunUi.boostButton.Up();
		Play.Frames(5);
		Assert.False(run.car.boostOpen);
		Assert.False(AudioController.IsPlaying("nos"));
		// Five held frames spend 0.1, and release stops the spend at 2.9.
		Assert.Equal(2.9f, run.car.boostTime, 3);
		Assert.Equal(1f, run.car.rigidbody2D.gravityScale);
		Assert.Equal(Vector3.zero, run.carCamera.tkcamera.transform.localPosition);
	}

	[Fact]
	public void HudShowsGaugesMapAndOneMessageAtATime() {
		GameRunCtrl run = Play.Race(fit: d => { d.gunEquip = true; d.boostEquip = true; });
		GameRunUI ui = run.gameRunUi;
		ui.accelerateButton.Down();
		Play.Frames(50, run.car);
		// Fuel shows in litres as fuel times 1.2, with two digits either side of the point, and
		// the fuel needle turns clockwise by the same number in degrees.
		Assert.Matches(@"^\d\d\.\d\dL$", ui.fuelTxt.Text);
		Assert.Equal(run.car.fuel * 1.2f, float.Parse(ui.fuelTxt.Text.TrimEnd('L')), 1);
		Assert.Equal(Mathf.Repeat(-run.car.fuel * 1.2f, 360), ui.fuelArrow.rotation.eulerAngles.z, 1);
		Assert.InRange(ui.speedArrow.rotation.eulerAngles.z, 330f, 359f);
		// Nitro is still full at 3, so its needle sits 60 degrees clockwise.
		Assert.Equal(Mathf.Repeat(-3 * 20f, 360), ui.boostArrow.rotation.eulerAngles.z, 2);
		Assert.Equal(54f, ui.boostmask.localRotation.eulerAngles.z, 2);
		Assert.Equal("10", ui.gunnumberText.Text);
		// The map marker covers 22.2 units for a 200-unit course measured from the start at 5; the
		// best-distance marker stays at 0 because no best is saved yet.
		Assert.Equal((run.car.transform.position.x - 5) / 200 * 22.2f, ui.carpoint.localPosition.x, 1);
		Assert.Equal(0f, ui.maxpoint.localPosition.x);
		Assert.Equal("Attack 1", ui.infoText.Text);
		// The attack banner is still moving at first and stops at -35 once 50 more frames have
		// run.
		Assert.InRange(ui.infoText.transform.localPosition.x, 0f, 35f);
		Play.Frames(50, run.car);
		Assert.Equal(-35f, ui.infoText.transform.localPosition.x, 2);
	}

	[Fact]
	public void OutOfGasEndsTheRunAndShowsResultsOnceTheCarStops() {
		GameRunCtrl run = Play.Race();
		// 0.05 fuel lasts three frames at 0.02 a frame, so the run ends within the five.
		run.car.fuel = 0.05f;
		run.gameRunUi.accelerateButton.Down();
		Play.Frames(5, run.car);
		Assert.Equal(GameRunCtrl.gameover, run.gameState);
		Assert.Equal("Out of gas !", run.gameRunUi.infoText.Text);
		// The results wait: 60 frames later time still runs at 1 and fuel reads 1, and only after
		// 150 more does time stop with the results panel at 0.
		Play.Frames(60, run.car);
		Assert.Equal(1f, run.car.fuel);
		Assert.Equal(1f, Time.timeScale);
		Play.Frames(150, run.car);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(0f, run.gameRunUi.attackMenu.localPosition.y, 2);
	}

	[Fact]
	public void TooSlowForASecondEndsTheRun() {
		GameRunCtrl run = Play.Race();
		run.gameRunUi.accelerateButton.Down();
		// Undriven frames leave the car still. One frame at speed 3 restarts the slow timer, so 45
		// still frames after it are not enough and 51 are, just past the 50 that make a second.
		Play.Frames(45);
		run.car.rigidbody2D.velocity = new Vector2(3, 0);
		Play.Frames(1);
		run.car.rigidbody2D.velocity = Vector2.zero;
		Play.Frames(45);
		Assert.Equal(GameRunCtrl.run, run.gameState);
		Play.Frames(6);
		Assert.Equal(GameRunCtrl.gameover, run.gameState);
		Play.Frames(150);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("Out of speed!", run.gameRunUi.infoText.Text);
	}

	[Fact]
	public void ChampionshipTimesTheRunAndShowsTheLoseMenu() {
		GameRunCtrl run = Play.Race(Main.CHAMPIONSHIP);
		GameRunUI ui = run.gameRunUi;
		// The clock shows minutes, seconds and hundredths; a championship race does not touch the
		// story's attack count.
		Assert.Equal("00:00.00s", ui.championtimetxt.Text);
		Assert.False(ES2.Exists("story.txt?tag=attack"));
		ui.accelerateButton.Down();
		Play.Frames(50);
		Assert.Equal("00:01.00s", ui.championtimetxt.Text);
		// With no driving the run ends on its own, and by frame 235 time has stopped with the lose
		// menu shown while the results panel keeps its y of 25.
		Play.Frames(185);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(0f, ui.losemenu.transform.localPosition.y, 2);
		Assert.Equal(25f, ui.attackMenu.localPosition.y);
	}

	[Fact]
	public void ResultsPayTheStoryDistanceCountUpAndLeave() {
		GameRunCtrl run = Play.Race();
		// At x 105 the car has covered 100 of the 200 units, paid as $250, and 7 kills add $1
		// each, so a new game's zero cash becomes 257; the results also count one interstitial ad
		// and open the house ad.
		AttackCompleteMenu results = Play.Results(run, 105, 7);
		Assert.Equal(257, Main.GetSingle().money);
		Assert.Equal(1, Ads.interstitials);
		Assert.NotNull(GameObject.Find("housead(Clone)"));
		Assert.Equal(0f, Time.timeScale);
		// The text counts up over these 80 frames even though time is stopped.
		Play.Frames(80);
		Assert.Equal("Distance:$250\nMonsters Kill:$7\nTotal Cash:$257", results.text.Text);
		Assert.Equal(121f, results.caob.dimensions.x, 2);
		Assert.Equal(0f, results.transform.localPosition.y, 2);
		// Retry restarts time and reloads the level with a new run controller; the cash is saved,
		// so a rebuilt Main still reads 257.
		Scenes.Tap(results.retryButton);
		Assert.Equal(1f, Time.timeScale);
		Assert.NotSame(run, Main.GetSingle().gameRunctrl);
		Assert.Equal(Scenes.Level, Application.loadedLevelName);
		Object.Destroy(Main.GetSingle().gameObject);
		Engine.Frame();
		Assert.Equal(257, Main.GetSingle().money);
	}

	[Fact]
	public void BestDistanceIsSavedOnlyWhenBeaten() {
		GameRunCtrl run = Play.Race();
		// At x 45 the best is (45 - 5) / 200 = 0.2; a later run to 25, which is 0.1, must leave
		// the saved 0.2 in place.
		Scenes.Tap(Play.Results(run, 45, 0).retryButton);
		run = Main.GetSingle().gameRunctrl;
		Assert.Equal(0.2f, run.maxdistan, 4);
		Play.Results(run, 25, 0);
		Assert.Equal(0.2f, ES2.Load<float>("story.txt?tag=level1maxdistance"), 4);
	}

	[Fact]
	public void EndlessPaysItsStagesAndOffersASaleAfterEnoughRuns() {
		GameRunCtrl run = Play.Race(Main.ENDLESS, level: Scenes.EndlessLevel);
		PlayerPrefs.SetInt("nextaanbieding", 29);
		// Endless pays the car at x 75 $300. The results step the counter from 29 to 30 without a
		// sale; the next Show, at 30, grants 5000 sale coins and restarts the counter at 1.
		AttackCompleteMenu results = Play.Results(run, 75, 5);
		Assert.Equal(305, Main.GetSingle().money);
		Assert.Equal("Distance:$300\nMonsters Kill:$5\nTotal Cash:$305", results.text.Text);
		Assert.Equal(30, PlayerPrefs.GetInt("nextaanbieding"));
		Assert.Equal(0, PlayerPrefs.GetInt("salecoins"));
		results.Show();
		Assert.Equal(5000, PlayerPrefs.GetInt("salecoins"));
		Assert.Equal(1, PlayerPrefs.GetInt("nextaanbieding"));
		// The garage button returns to endless mode's own garage scene.
		Scenes.Tap(results.garageButton);
		Assert.Equal("carselectendless", Application.loadedLevelName);
	}

	[Fact]
	public void MenuPausesAndResumesOnlyInReadyOrRun() {
		GameRunUI ui = Play.Race().gameRunUi;
		// Pausing stops time, yet the stop menu still slides in over 30 frames at a time scale of
		// zero.
		Scenes.Tap(ui.menuButton);
		Assert.True(ui.isPause);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("menurun", ui.menuimage.spriteName);
		Play.Frames(30);
		Assert.Equal(0f, ui.stopMenu.localPosition.y, 2);
		Scenes.Tap(ui.menuButton);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("menustop", ui.menuimage.spriteName);
		Play.Frames(30);
		Assert.Equal(25f, ui.stopMenu.localPosition.y, 2);
		// After gameover the button no longer pauses.
		Main.GetSingle().gameRunctrl.SetGameState(GameRunCtrl.gameover);
		Scenes.Tap(ui.menuButton);
		Assert.False(ui.isPause);
	}

	[Fact]
	public void RaceStartCountsTheAttackAndShowsItAfterHalfASecond() {
		GameRunUI ui = Play.Race().gameRunUi;
		// Starting a story race adds one to the saved attack count and saves the car data; the
		// unused nitro button and championship clock are hidden by a scale of zero.
		Assert.Equal(1, ES2.Load<int>("story.txt?tag=attack"));
		Assert.Equal(0, ES2.Load<CarData>("story.txt?tag=car0").nowengineLevel);
		Assert.Equal(0f, ui.boostButton.transform.localScale.x);
		Assert.Equal(0f, ui.championtimetxt.transform.localScale.x);
		// The banner is blank after 20 frames, 0.4 s, and shows by 30 frames, 0.6 s.
		Play.Frames(20);
		Assert.Null(ui.infoText.Text);
		Play.Frames(10);
		Assert.Equal("Attack 1", ui.infoText.Text);
	}
}
