/*
 * Builds in code the scenes and prefabs the game's scripts look up, and moves the car in place of
 * the physics. Register must run before any scene loads. It maps each scene name to a builder:
 * Garage serves both garage scenes, and Race serves the story and endless levels. It also adds the
 * prefabs under their resource paths. The builders create objects with Add and fill the public
 * fields the scripts read, and Race(true) also adds the endless runner and its pickups. During a
 * race the caller runs Drive once a frame, and Tap presses and releases a button, then runs a
 * frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The host's data and the host's part of physics: the scenes and prefabs that Unity's scene files
/// would hold, built in code (the art is blank), and the car's motion from its wheel motors.
/// </summary>
public static class Scenes {
	/// <summary>
	/// The story level that Program loads after the garage.
	/// </summary>
	public const string Level = "level1";
	public const string EndlessLevel = "endless1";

	public static void Register() {
		Application.scenes["carselect"] = Garage;
		Application.scenes["carselectendless"] = Garage;
		Application.scenes[Level] = () => Race(false);
		Application.scenes[EndlessLevel] = () => Race(true);
		// Of these prefabs, saw0, nos and housead are bare objects with no component.
		Resources.Add("Car/mini/mini", Car());
		Resources.Add("Car/mini/saw0", new GameObject("saw0"));
		Resources.Add("Car/mini/saw1", Add<SawCtrl>("saw1").gameObject);
		Resources.Add("Car/mini/saw2", Add<SawCtrl>("saw2").gameObject);
		GameObject gun = Add<GunCtrl>("gun").gameObject;
		gun.AddComponent<GunCtrl2>();
		Resources.Add("Car/mini/gun", gun);
		Resources.Add("Car/mini/nos", new GameObject("nos"));
		Resources.Add("housead", new GameObject("housead"));
	}

	/// <summary>
	/// The arrays line up by tier: v6, v8 and v12 cost 0, 300 and 1000, and only v6 starts
	/// unlocked.
	/// </summary>
	public static CarData MiniData() {
		return new CarData {
			carName = "mini", isUnlock = true,
			firstgas = 10, addgas = 5, firstGun = 10, addGun = 5, firstTime = 3, addTime = 1,
			engineLevelData = new float[] { 30, 45, 60 },
			engineLevelUnlock = new bool[] { true, false, false },
			engineLevelMoney = new int[] { 0, 300, 1000 },
			engineLevelName = new string[] { "v6", "v8", "v12" },
			wheelLevelData = new float[] { 2, 3, 5 },
			gearboxLevelData = new float[] { 15, 18, 21 }
		};
	}

	/// <summary>
	/// A new object with one component, placed at (x, y) under parent.
	/// </summary>
	public static T Add<T>(string name, Component parent = null, float x = 0, float y = 0) where T : Component, new() {
		GameObject go = new GameObject(name);
		// With no parent the object stays at the scene root, and x and y become world coordinates.
		if (parent) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, 0);
		// Every GameObject already has a Transform, so AddComponent cannot add one and the
		// existing one is returned instead.
		return typeof(T) == typeof(Transform) ? (T)(Component)go.transform : go.AddComponent<T>();
	}

	static void Sprites(UpLevelSpriteCtrl up) {
		up.gameObject.AddComponent<tk2dButton>();
		up.image = Add<tk2dSprite>("image", up);
		up.image.Collection = new tk2dSpriteCollectionData();
		up.moneyText = Add<EasyFontTextMesh>("money", up);
		up.levelImage = Add<tk2dSprite>("level", up);
		up.bg = Add<tk2dSprite>("bg", up);
	}

	static void Garage() {
		CarSelectCtrl select = Add<CarSelectCtrl>("CarSelect");
		// There is only one car, so a nowIndex of 0 selects the mini.
		select.cars = new[] { new CarSelectCtrl.CarItem { cardata = MiniData() } };
		EngineUpLevelSprite engine = Add<EngineUpLevelSprite>("EngineUp");
		Sprites(engine);
		engine.selectpage = select;
		engine.broad = Add<ModuleBroad>("EngineBroad");
		// Three tiers, one for each of the mini's three engine levels.
		engine.broad.list = new ModuleItem[3];
		for (int i = 0; i < 3; i++) {
			// Tiers sit 5 apart on the board, at x 0, 5 and 10.
			ModuleItem module = engine.broad.list[i] = Add<ModuleItem>("module" + i, engine.broad, i * 5);
			Sprites(module);
			module.outline = Add<tk2dSprite>("outline", module);
			module.infoText = Add<EasyFontTextMesh>("info", module);
			module.titleText = Add<EasyFontTextMesh>("title", module);
			module.lockMoneyText = Add<EasyFontTextMesh>("lockMoney", module);
			module.uptran = Add<Transform>("up", module);
			module.suo = Add<Transform>("lock", module).gameObject;
		}
		// CarSelectCtrl.Start calls Fresh on each of these through FreshList, so the engine button
		// is filled when the garage starts.
		select.upLevelSprites = new UpLevelSpriteCtrl[] { engine };
		// Its Awake parks it at y -10000 until Show is called.
		Add<NeedMoreCash>("NeedMoreCash");
	}

	static GameObject Car() {
		CarCtrl car = Add<CarCtrl>("mini");
		car.gameObject.AddComponent<Rigidbody2D>();
		car.gameObject.AddComponent<BoxCollider2D>();
		car.motoaudio = car.gameObject.AddComponent<AudioSource>();
		car.cameraAnchor = new Vector2(2, 1);
		car.wheelMass = car.suspensionMass = 0.2f;
		car.suspensionDis = 0.5f;
		car.boostMaxSpeed = 20;
		car.wheels = new GameObject[2];
		for (int i = 0; i < 2; i++) {
			// i * 2 - 1 puts the wheels at x -1 and 1, 0.4 below the body.
			tk2dSprite wheel = Add<tk2dSprite>("wheel" + i, car, i * 2 - 1, -0.4f);
			wheel.gameObject.AddComponent<MeshFilter>().mesh = new Mesh { bounds = new Bounds(Vector3.zero, new Vector3(0.8f, 0.8f, 0)) };
			car.wheels[i] = wheel.gameObject;
			car.wheeluse.Add(true);
		}
		// Two radii, one for each wheel by index.
		car.wheelradiu.AddRange(new float[] { 0.35f, 0.45f });
		return Engine.Prefab(car.gameObject);
	}

	static GameObject BreakBox() {
		BreakCtrl pieces = Add<BreakCtrl>("boxbreak");
		pieces.bodylist = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			// i % 2 - 0.5 and i / 2 - 0.5 (integer division) place the four pieces at (-0.5,-0.5),
			// (0.5,-0.5), (-0.5,0.5) and (0.5,0.5).
			Rigidbody2D piece = Add<Rigidbody2D>("piece" + i, pieces, i % 2 - 0.5f, i / 2 - 0.5f);
			// Trigger colliders, so the pieces do not collide with each other.
			piece.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
			piece.gameObject.AddComponent<tk2dSprite>();
			pieces.bodylist[i] = piece.gameObject;
		}
		return Engine.Prefab(pieces.gameObject);
	}

	static void Race(bool endless) {
		GameRunCtrl run = Add<GameRunCtrl>("GameRunCtrl");
		run.start = Add<Transform>("start", run, 5);
		// The start is at x 5 and the end at x 205, so the track is 200 units long.
		run.end = Add<Transform>("end", run, 205);
		run.distanMoney = 2000;
		run.carCamera = Add<CameraFollow>("CarCamera");
		run.carCamera.zFix = -10;
		run.carCamera.tkcamera = Add<Camera>("tk2dCamera", run.carCamera).gameObject;
		run.carCamera.tkcamera.AddComponent<CameraConfig>();
		run.carCamera.tkcamera.AddComponent<CameraColor>().cameracolor = new Color(0.2f, 0.4f, 0.8f);

		GameRunUI ui = run.gameRunUi = Add<GameRunUI>("GameRunUI");
		ui.boostButton = Add<tk2dButton>("boostButton", ui);
		ui.accelerateButton = Add<tk2dButton>("accelerateButton", ui);
		ui.menuButton = Add<tk2dButton>("menuButton", ui);
		ui.menuimage = ui.menuButton.gameObject.AddComponent<tk2dSprite>();
		ui.gunnumberText = Add<EasyFontTextMesh>("gunnumber", ui);
		ui.infoText = Add<EasyFontTextMesh>("info", ui);
		ui.championtimetxt = Add<EasyFontTextMesh>("championtime", ui);
		ui.fuelTxt = Add<EasyFontTextMesh>("fuel", ui);
		ui.boostmask = Add<Transform>("boostmask", ui);
		ui.speedArrow = Add<Transform>("speedArrow", ui);
		ui.boostArrow = Add<Transform>("boostArrow", ui);
		ui.fuelArrow = Add<Transform>("fuelArrow", ui);
		ui.carpoint = Add<Transform>("carpoint", ui);
		ui.maxpoint = Add<Transform>("maxpoint", ui);
		// The menus wait 25 above their place; LoseMenu.Show starts from there and tweens down to
		// 0.
		ui.stopMenu = Add<Transform>("stopMenu", ui, 0, 25);
		AttackCompleteMenu attack = Add<AttackCompleteMenu>("AttackCompleteMenu", ui, 0, 25);
		attack.caob = Add<tk2dTiledSprite>("caob", attack);
		attack.text = Add<EasyFontTextMesh>("text", attack);
		attack.caok = Add<Transform>("caok", attack);
		attack.retryButton = Add<tk2dButton>("retryButton", attack);
		attack.garageButton = Add<tk2dButton>("GarageButton", attack);
		ui.attackMenu = attack.transform;
		ui.losemenu = Add<LoseMenu>("LoseMenu", ui, 0, 25);
		ui.winmenu = Add<WinMenu>("WinMenu", ui, 0, 25);
		ui.racecompletemenu = Add<RaceComplete>("RaceComplete", ui, 0, 25);

		// One break prefab is shared by all three boxes.
		GameObject pieces = BreakBox();
		// The list is not in order: the car meets the box at x 30 first.
		foreach (float x in new float[] { 70, 30, 120 }) {
			Box box = Add<Box>("box", null, x);
			box.gameObject.AddComponent<Rigidbody2D>();
			box.gameObject.AddComponent<BoxCollider2D>();
			box.gameObject.AddComponent<Renderer>();
			box.gameObject.AddComponent<tk2dSprite>();
			box.breakBox = pieces;
		}

		BgManager bg = Add<BgManager>("BgManager");
		bg.isrun = true;
		for (int i = 0; i < 2; i++) {
			BgItemsCtrl tile = Add<BgItemsCtrl>("bg" + i, bg, i * 40);
			tile.itemRangeMin = 1;
			tile.itemRangeMax = 4;
			tile.minSize = 1;
			tile.maxSize = 2;
			// Four places at x -15, -5, 5 and 15 from the tile, 2 up.
			for (int p = 0; p < 4; p++) tile.positionList.Add(Add<Transform>("place" + p, tile, p * 10 - 15, 2));
			tile.itemList = new tk2dSprite[] { Add<tk2dSprite>("item0", tile), Add<tk2dSprite>("item1", tile) };
			(i == 0 ? bg.bgLeftList : bg.bgRightList).Add(tile.transform);
		}
		bg.changeDisList.Add(60);

		if (endless) {
			RunnerCtrl runner = Add<RunnerCtrl>("RunnerCtrl");
			// With RunnerCtrl.ReturnMoney, a car 60 units past the start has passed two stages and
			// is paid 100 + 200 = 300.
			runner.levelList.Add(new EndlessItemList { levelDis = 20, leveldismoney = 100 });
			runner.levelList.Add(new EndlessItemList { levelDis = 60, leveldismoney = 200 });
			runner.levelList.Add(new EndlessItemList { levelDis = 150, leveldismoney = 500 });
			foreach (string item in new[] { "fuel", "nos" }) {
				// The fuel pickup stands at x 50 and the nos pickup at x 90.
				EndLessItem1 pickup = Add<EndLessItem1>("item_" + item, null, item == "fuel" ? 50 : 90, 1);
				pickup.itemname = item;
				pickup.gameObject.AddComponent<tk2dSprite>();
				pickup.gameObject.AddComponent<CircleCollider2D>().isTrigger = true;
				pickup.gameObject.AddComponent<EndLessItemDestroyCtrl>();
			}
		}
	}

	/// <summary>
	/// What Unity's physics would do for a run: the driven wheels' motors push the car up to their
	/// rim speed, faster with more torque; when they hold it rolls to a stop; a box it reaches
	/// is sent the collision.
	/// </summary>
	public static void Drive(CarCtrl car) {
		float v = car.rigidbody2D.velocity.x, top = 0, torque = 0;
		for (int i = 0; i < car.suspensions.Count; i++) {
			JointMotor2D motor = car.suspensions[i].motor;
			if (car.suspensions[i].useMotor && motor.motorSpeed != 0) {
				// The rim speed is -motorSpeed in rad/s times the radius: -1000°/s on a 0.45 wheel
				// gives about 7.85. Each running motor overwrites top, so the last one sets the
				// cap, while the torques add up.
				top = -motor.motorSpeed * Mathf.Deg2Rad * car.wheelBodyList[i].GetComponent<CircleCollider2D>().radius;
				torque += motor.maxMotorTorque;
			}
			// Every wheel spins at its motor speed, whether or not its motor is on.
			car.wheelBodyList[i].rigidbody2D.angularVelocity = motor.motorSpeed;
		}
		// Under power, a torque of 40 with dt 0.02 adds 0.2 a frame up to top. Without power,
		// speed falls by a tenth each frame and drops to 0 below 0.1, negative speed included.
		v = top > 0 ? Math.Min(v + torque / 4 * Time.deltaTime, top) : (v < 0.1f ? 0 : v * 0.9f);
		List<Rigidbody2D> bodies = new List<Rigidbody2D> { car.rigidbody2D };
		for (int i = 0; i < car.suspensions.Count; i++) bodies.AddRange(new[] { car.suspensions[i].rigidbody2D, car.wheelBodyList[i].rigidbody2D });
		// Every body gets the same forward speed and no vertical speed, so the car moves as one
		// piece along a flat line.
		foreach (Rigidbody2D body in bodies) body.velocity = new Vector2(v, 0);
		// Any box within 1 unit of the car is sent the collision on every frame it stays in range.
		foreach (GameObject box in GameObject.FindGameObjectsWithTag("Box"))
			if (Math.Abs(box.transform.position.x - car.transform.position.x) < 1)
				box.SendMessage("OnCollisionStay2D", new Collision2D { relativeVelocity = new Vector2(v, 0), gameObject = car.gameObject });
	}

	/// <summary>
	/// A finger taps a button, and a frame runs.
	/// </summary>
	public static void Tap(Component button) {
		// Down and Up come before the same frame, so the press lasts no time.
		button.GetComponent<tk2dButton>().Down();
		button.GetComponent<tk2dButton>().Up();
		Engine.Frame();
	}
}
