/*
 * Drives the garage's engine upgrades through the scene helpers Play and Scenes, then checks the
 * money and time texts and the delayed-call timer. Most tests start from a garage or a race and
 * tap board items or press the engine button. They then read back sprites, texts, money and the
 * car data held on Main's singleton. A purchase is also checked after a level load, both in the
 * race car's moto value and in the garage sprite when the car-select scene comes back.
 */
using UnityEngine;
using Xunit;

public class GarageTests {
	static EngineUpLevelSprite EngineSprite() { return GameObject.Find("EngineUp").GetComponent<EngineUpLevelSprite>(); }

	static float NeedMoreCashY() { return GameObject.Find("NeedMoreCash").transform.localPosition.y; }

	[Fact]
	public void EngineUpgradeIsBoughtFittedAndUsedInTheNextRace() {
		Play.Garage();
		EngineUpLevelSprite engine = EngineSprite();
		ModuleItem[] board = engine.broad.list;
		Assert.Equal("v6", engine.image.spriteName);
		Assert.Equal("$300", engine.moneyText.Text);
		Assert.Equal("Full", board[0].titleText.Text);
		Assert.Equal("outlineactive", board[0].outline.spriteName);
		Assert.Equal("$300", board[1].lockMoneyText.Text);
		Assert.Equal(1f, board[1].suo.transform.localScale.x);
		Assert.Equal(-10000f, engine.broad.transform.localPosition.y);
		engine.GetComponent<tk2dButton>().Down();
		Assert.Equal(0f, engine.broad.transform.localPosition.y);
		Scenes.Tap(board[1]);
		Assert.Equal(0f, NeedMoreCashY());
		Assert.Equal(0, Main.GetSingle().nowcarData.nowengineLevel);
		Main.GetSingle().money = 500;
		// With money at 500, the $300 tier is bought: 500 - 300 = 200, and then the V8 sprite
		// shows with a $1,000 price.
		Scenes.Tap(board[1]);
		Assert.Equal(200, Main.GetSingle().money);
		Assert.True(AudioController.IsPlaying("instal"));
		Assert.Equal("v8", engine.image.spriteName);
		Assert.Equal("$1,000", engine.moneyText.Text);
		Assert.Equal("Full", board[1].titleText.Text);
		Assert.Equal("Tap to setup", board[0].titleText.Text);
		Application.LoadLevel(Scenes.Level);
		Engine.Frame();
		Assert.Equal(45f, Main.GetSingle().gameRunctrl.car.moto);
		Main.GetSingle().nowcarData = null;
		Application.LoadLevel("carselect");
		Engine.Frame();
		Assert.Equal("v8", EngineSprite().image.spriteName);
	}

	[Fact]
	public void EngineTiersRefitGlowAndWaitForTheV8() {
		Play.Garage();
		CarData data = Main.GetSingle().nowcarData;
		ModuleItem[] board = EngineSprite().broad.list;
		Main.GetSingle().money = 5000;
		// Tier 2 is tapped before tier 1 is owned, so nothing changes: money stays 5000 and the
		// need-more-cash panel stays at y -10000.
		Scenes.Tap(board[2]);
		Assert.Equal(0, data.nowengineLevel);
		Assert.Equal(5000, Main.GetSingle().money);
		Assert.Equal(-10000f, NeedMoreCashY());
		Main.GetSingle().carselect.FreshList();
		Assert.Equal(new Color(1f, 0.9f, 0.2f), board[1].outline.color);
		Assert.Equal("bglight", EngineSprite().bg.spriteName);
		Assert.Equal(Color.white, board[2].outline.color);
		Scenes.Tap(board[1]);
		Scenes.Tap(board[0]);
		Assert.Equal(0, data.nowengineLevel);
		Assert.Equal(4700, Main.GetSingle().money);
		Assert.Equal("Full", board[0].titleText.Text);
	}

	[Fact]
	public void ChampionshipRefundsTheFittedEngineAndChargesTheNew() {
		Play.Garage();
		Main.GetSingle().mode = Main.CHAMPIONSHIP;
		CarData data = Main.GetSingle().nowcarData;
		ModuleItem[] board = EngineSprite().broad.list;
		Scenes.Tap(board[2]);
		Assert.Equal(0, data.nowengineLevel);
		Main.GetSingle().money = 800;
		data.nowengineLevel = 1;
		// Trace: the fitted tier 1 ($300) is refunded and tier 2 ($1,000) is charged, so 800 + 300
		// - 1000 = 100; refitting tier 1 then gives 100 + 1000 - 300 = 800.
		Scenes.Tap(board[2]);
		Assert.Equal(100, Main.GetSingle().money);
		Assert.Equal(2, data.nowengineLevel);
		Assert.Equal(new[] { true, false, true }, data.engineLevelUnlock);
		Scenes.Tap(board[1]);
		Assert.Equal(800, Main.GetSingle().money);
		Assert.Equal(new[] { true, true, false }, data.engineLevelUnlock);
		Assert.Equal(1f, board[2].suo.transform.localScale.x);
	}

	[Fact]
	public void MoneyAndTimeTexts() {
		Assert.Equal("0", Main.ReturnMoneytxt(0));
		Assert.Equal("12,500", Main.ReturnMoneytxt(12500));
		Assert.Equal("1,234,567", Main.ReturnMoneytxt(1234567));
		Assert.Equal("00:00.00s", Main.ReturnTime(0));
		Assert.Equal("01:15.50s", Main.ReturnTime(75.5f));
		Assert.Equal("10:00.25s", Main.ReturnTime(600.25f));
	}

	[Fact]
	public void DelayedCallsAndSlowMotionBetweenMessages() {
		GameRunUI ui = Play.Race().gameRunUi;
		TimeManager time = Main.GetSingle().timeManager;
		time.AddDelayFunction("Show", ui.losemenu.gameObject, 1f);
		// Run(0.98) is 49 frames of 0.02 s, just short of the 1 s delay, so the time scale is
		// untouched; the two frames of Run(0.04) pass the delay, and the scale is 0.
		Engine.Run(0.98f);
		Assert.Equal(1f, Time.timeScale);
		Engine.Run(0.04f);
		Assert.Equal(0f, Time.timeScale);
		Main.GetSingle().showfps.f_Fps = 20;
		ui.AddText();
		Assert.Equal(0f, Time.timeScale);
		Engine.Run(1f);
		Main.GetSingle().showfps.f_Fps = 20;
		ui.AddText();
		Engine.Run(0.68f);
		Assert.Equal(0.2f, Time.timeScale);
		Engine.Run(0.04f);
		Assert.Equal(1f, Time.timeScale);
	}
}
