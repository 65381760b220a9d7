/*
 * In-race HUD and input handler. GameRunCtrl.Start calls init, which hooks up the gas and boost
 * buttons and caches the car. Each FixedUpdate maps speed, fuel, boost, gun count, track progress
 * and championship time onto gauges and texts, and ends the run when the car stalls or runs out of
 * fuel, scheduling the attack menu (story, endless) or the lose menu (championship) 3 seconds
 * later. Status messages queue in showList and appear one at a time through ShowText. Pausing sets
 * Time.timeScale to 0, so every menu and message tween uses timescale-independent updates.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System;
using System.Collections.Generic;

using UnityEngine;

public class GameRunUI : MonoBehaviour
{
	public tk2dButton boostButton;

	public tk2dButton accelerateButton;

	public tk2dButton menuButton;

	public EasyFontTextMesh gunnumberText;

	public EasyFontTextMesh infoText;

	public EasyFontTextMesh championtimetxt;

	public float championtime;

	public tk2dSprite menuimage;

	public bool isPause;

	public Transform stopMenu;

	public Transform attackMenu;

	public WinMenu winmenu;

	public RaceComplete racecompletemenu;

	public LoseMenu losemenu;

	public EasyFontTextMesh fuelTxt;

	public Transform boostmask;

	public Transform speedArrow;

	public Transform boostArrow;

	public Transform fuelArrow;

	public Transform carpoint;

	public Transform maxpoint;

	public string[] addTextList;

	/// <summary>
	/// True while a message slides across; ShowTextCtrl waits for it to clear before taking the
	/// next queued message.
	/// </summary>
	private bool isShowing;

	public CarCtrl car;

	public Action onShowPause;

	public Action onHidePause;

	public float distan;

	/// <summary>
	/// First-in, first-out queue of pending messages; ShowTextCtrl removes the front one when it is
	/// shown.
	/// </summary>
	private List<string> showList = new List<string>();

	/// <summary>
	/// Seconds the car may keep x velocity at or below 2 before the run ends; it resets to 1
	/// whenever the car goes faster.
	/// </summary>
	private float tooSlowDelay = 1f;

	private void AccelerateDown(tk2dButton evt)
	{
		// The first gas press in the ready state makes the car dynamic and switches the state to
		// run.
		if (Main.GetSingle().gameRunctrl.gameState == GameRunCtrl.ready)
		{
			this.car.rigidbody2D.isKinematic = false;
			Main.GetSingle().gameRunctrl.SetGameState(GameRunCtrl.run);
		}
		Main.GetSingle().gameRunctrl.car.dir = 1;
		Main.GetSingle().gameRunctrl.car.gaspress = 1;
	}

	private void AccelerateUp(tk2dButton evt)
	{
		Main.GetSingle().gameRunctrl.car.dir = 0;
		Main.GetSingle().gameRunctrl.car.gaspress = 0;
	}

	/// <summary>
	/// When no message is queued or showing, calls SlowMotion on a 2-in-100 random roll or when the
	/// measured frame rate is below 30. Both checks can fire in the same call.
	/// </summary>
	public void AddText()
	{
		if (UnityEngine.Random.Range(0, 100) < 2 && this.showList.Count == 0 && !this.isShowing)
		{
			Main.GetSingle().timeManager.SlowMotion(0.2f, 0.7f, 5f);
		}
		if (Main.GetSingle().showfps.f_Fps < 30f && this.showList.Count == 0 && !this.isShowing)
		{
			Main.GetSingle().timeManager.SlowMotion(0.2f, 0.7f, 5f);
		}
	}

	private void BoostDown(tk2dButton evt)
	{
		// Ignored entirely when the car cannot boost, so in that case it cannot start the run
		// either.
		if (!this.car.boosCanUse)
		{
			return;
		}
		if (Main.GetSingle().gameRunctrl.gameState == GameRunCtrl.ready)
		{
			this.car.rigidbody2D.isKinematic = false;
			Main.GetSingle().gameRunctrl.SetGameState(GameRunCtrl.run);
		}
		// The nitro sound plays only when boostOpen changes from false to true, so holding the
		// button does not restart it.
		if (!Main.GetSingle().gameRunctrl.car.boostOpen)
		{
			Main.GetSingle().gameRunctrl.car.boostOpen = true;
			Main.GetSingle().PlaySoundEffect("nos", 1f, 1f, 0f, 0f);
		}
	}

	private void BoostUp(tk2dButton evt)
	{
		Main.GetSingle().gameRunctrl.car.boostOpen = false;
		if (Main.GetSingle().isSoundOn)
		{
			AudioController.Stop("nos", 0.5f);
		}
	}

	/// <summary>
	/// Example: with a 0.02 s physics step, 50 slow steps in a row take tooSlowDelay from 1 to 0
	/// and end the run, while a single step above 2 resets it.
	/// </summary>
	private void DealCarSpeed()
	{
		if (Main.GetSingle().gameRunctrl.gameState != GameRunCtrl.run)
		{
			return;
		}
		if (this.car.rigidbody2D.velocity.x > 2f)
		{
			this.tooSlowDelay = 1f;
			return;
		}
		this.tooSlowDelay -= Time.deltaTime;
		if (this.tooSlowDelay > 0f)
		{
			return;
		}
		// Setting gameover first makes later calls return at the state check, so the menu is
		// scheduled only once.
		Main.GetSingle().gameRunctrl.SetGameState(GameRunCtrl.gameover);
		this.showList.Add("Out of speed!");
		if (Main.GetSingle().mode == Main.STORY || Main.GetSingle().mode == Main.ENDLESS)
		{
			Main.GetSingle().timeManager.AddDelayFunction("Show", Main.GetSingle().gameRunctrl.gameRunUi.attackMenu.gameObject, 3f);
		}
		if (Main.GetSingle().mode == Main.CHAMPIONSHIP)
		{
			Main.GetSingle().timeManager.AddDelayFunction("Show", Main.GetSingle().gameRunctrl.gameRunUi.losemenu.gameObject, 3f);
		}
	}

	private void FixedUpdate()
	{
		this.MapChampionTime();
		this.MapPoint();
		this.MapSpeedArrow();
		this.MapGunNumber();
		this.MapFuleArrow();
		this.MapBoostArrow();
		this.ShowTextCtrl();
		this.DealCarSpeed();
		if (Main.GetSingle().gameRunctrl.gameState != GameRunCtrl.gameover)
		{
			return;
		}
		// After gameover, once the car has nearly stopped with no fuel left, the menu is scheduled
		// and fuel is set to 1 so this branch cannot schedule it again.
		if (this.car.rigidbody2D.velocity.magnitude < 0.5f && this.car.fuel <= 0f)
		{
			if (Main.GetSingle().mode == Main.STORY || Main.GetSingle().mode == Main.ENDLESS)
			{
				Main.GetSingle().timeManager.AddDelayFunction("Show", Main.GetSingle().gameRunctrl.gameRunUi.attackMenu.gameObject, 3f);
			}
			if (Main.GetSingle().mode == Main.CHAMPIONSHIP)
			{
				Main.GetSingle().timeManager.AddDelayFunction("Show", Main.GetSingle().gameRunctrl.gameRunUi.losemenu.gameObject, 3f);
			}
			this.car.fuel = 1f;
		}
	}

	/// <summary>
	/// Undoes ShowStopMenu: restores time scale 1 and slides the menu back up to y = 25.
	/// </summary>
	public void HideStopMenu()
	{
		if (this.onHidePause != null)
		{
			this.onHidePause();
		}
		this.menuimage.SetSprite("menustop");
		this.isPause = false;
		Time.timeScale = 1f;
		HOTween.Kill(this.stopMenu);
		HOTween.To(this.stopMenu, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0f, 25f, 0f)).Ease(EaseType.EaseInBack).UpdateType(UpdateType.TimeScaleIndependentUpdate));
	}

	public void init()
	{
		this.boostButton.ButtonDownEvent += this.BoostDown;
		this.boostButton.ButtonUpEvent += this.BoostUp;
		this.accelerateButton.ButtonDownEvent += this.AccelerateDown;
		this.accelerateButton.ButtonUpEvent += this.AccelerateUp;
		this.car = Main.GetSingle().gameRunctrl.car;
	}

	private void MapBoostArrow()
	{
		if (this.car.boosCanUse)
		{
			// The needle turns 20 degrees clockwise per unit of boostTime, and the mask turns 90
			// degrees at boostTime 5, so 2.5 gives 45 degrees.
			this.boostArrow.rotation = Quaternion.Euler(0f, 0f, -this.car.boostTime * 20f);
			this.boostmask.localRotation = Quaternion.Euler(0f, 0f, 90f * (this.car.boostTime / 5f));
			// -0.1 marks boost as spent, so "Out of nitro !" is queued once rather than on every
			// step.
			if (this.car.boostTime < 0f && this.car.boostTime != -0.1f)
			{
				this.car.boostTime = -0.1f;
				this.showList.Add("Out of nitro !");
			}
		}
		else
		{
			this.boostArrow.rotation = Quaternion.Euler(0f, 0f, 0f);
		}
	}

	public void MapChampionTime()
	{
		if (Main.GetSingle().mode != Main.CHAMPIONSHIP)
		{
			return;
		}
		if (Main.GetSingle().gameRunctrl.gameState != GameRunCtrl.run)
		{
			return;
		}
		// Time accumulates only in championship mode while the state is run.
		this.championtime += Time.deltaTime;
		this.championtimetxt.Text = Main.ReturnTime(this.championtime);
	}

	private void MapFuleArrow()
	{
		if (Main.GetSingle().gameRunctrl.gameState == GameRunCtrl.run || Main.GetSingle().gameRunctrl.gameState == GameRunCtrl.ready)
		{
			// The fuel needle turns 1.2 degrees per fuel unit, and the text shows the same scaled
			// value, so fuel 50 shows "60.00L".
			this.fuelArrow.rotation = Quaternion.Euler(0f, 0f, -this.car.fuel * 1.2f);
			this.fuelTxt.Text = string.Concat((this.car.fuel * 1.2f).ToString("0.00"), "L");
			// Any negative fuel except the -1000 value ends the run and queues "Out of gas !".
			// Because gameover leaves the run and ready states, the message is queued once.
			if (this.car.fuel < 0f && this.car.fuel != -1000f)
			{
				Main.GetSingle().gameRunctrl.SetGameState(GameRunCtrl.gameover);
				this.showList.Add("Out of gas !");
			}
		}
	}

	private void MapGunNumber()
	{
		if (this.car.gunOpen)
		{
			this.gunnumberText.Text = this.car.gunNumber.ToString();
			return;
		}
		this.gunnumberText.Text = "0";
	}

	private void MapPoint()
	{
		Vector3 vector3 = this.carpoint.localPosition;
		vector3.y = 0.3f;
		// distan is the car's fraction of the start-to-end x span. With start 0, end 500 and the
		// car at 125, it is 0.25, placing the marker at x = 5.55 on the 22.2-unit bar; maxpoint
		// uses the saved best fraction on the same scale.
		this.distan = (Main.GetSingle().gameRunctrl.car.transform.position.x - Main.GetSingle().gameRunctrl.start.position.x) / (Main.GetSingle().gameRunctrl.end.position.x - Main.GetSingle().gameRunctrl.start.position.x);
		vector3.x = this.distan * 22.2f;
		this.carpoint.localPosition = vector3;
		vector3.x = Main.GetSingle().gameRunctrl.maxdistan * 22.2f;
		this.maxpoint.localPosition = vector3;
	}

	private void MapSpeedArrow()
	{
		// The needle eases toward -1.5 degrees per unit of speed, and LerpAngle handles the wrap
		// at 360.
		this.speedArrow.rotation = Quaternion.Euler(0f, 0f, Mathf.LerpAngle(this.speedArrow.rotation.eulerAngles.z, -this.car.rigidbody2D.velocity.magnitude * 1.5f, 30f * Time.deltaTime));
	}

	private void OnMenu(tk2dButton evt)
	{
		// Pause can be toggled only in the run or ready state.
		if (Main.GetSingle().gameRunctrl.gameState != GameRunCtrl.run && Main.GetSingle().gameRunctrl.gameState != GameRunCtrl.ready)
		{
			return;
		}
		if (!this.isPause)
		{
			this.ShowStopMenu();
			return;
		}
		this.HideStopMenu();
	}

	/// <summary>
	/// Called by name from Start through AddDelayFunction; it queues the attack counter that Start
	/// has just incremented.
	/// </summary>
	private void ShowDay()
	{
		this.showList.Add("Attack " + Main.GetSingle().attack);
	}

	public void ShowStopMenu()
	{
		if (this.onShowPause != null)
		{
			this.onShowPause();
		}
		this.menuimage.SetSprite("menurun");
		this.isPause = true;
		// With time scale 0 gameplay freezes, while the timescale-independent tween below still
		// animates the menu.
		Time.timeScale = 0f;
		HOTween.Kill(this.stopMenu);
		this.stopMenu.localPosition = new Vector3(0f, 25f, 0f);
		HOTween.To(this.stopMenu, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0f, 0f, 0f)).Ease(EaseType.EaseOutBack).UpdateType(UpdateType.TimeScaleIndependentUpdate));
	}

	/// <summary>
	/// Every type sets the text, but only type 1 slides it in from x = 35 to 0 and out to -35, 0.7
	/// s each regardless of time scale, and holds isShowing until ShowOver.
	/// </summary>
	public void ShowText(string info, int type)
	{
		this.infoText.Text = info;
		if (type != 1)
		{
			return;
		}
		this.infoText.transform.localPosition = new Vector3(35f, 0f, 0f);
		Sequence sequence = new Sequence(new SequenceParms().UpdateType(UpdateType.TimeScaleIndependentUpdate));
		sequence.Append(HOTween.To(this.infoText.transform, 0.7f, new TweenParms().Prop("localPosition", new Vector3(0f, 0f, 0f)).Ease(EaseType.EaseOutExpo).UpdateType(UpdateType.TimeScaleIndependentUpdate)));
		sequence.Append(HOTween.To(this.infoText.transform, 0.7f, new TweenParms().Prop("localPosition", new Vector3(-35f, 0f, 0f)).Ease(EaseType.EaseInExpo).UpdateType(UpdateType.TimeScaleIndependentUpdate).OnComplete(this.ShowOver)));
		sequence.Play();
		this.isShowing = true;
	}

	private void ShowOver()
	{
		this.isShowing = false;
		HOTween.Kill(this.infoText.transform);
	}

	private void ShowTextCtrl()
	{
		if (!this.isShowing)
		{
			if (this.showList.Count > 0)
			{
				this.ShowText(this.showList[0], 1);
				this.showList.RemoveAt(0);
			}
		}
	}

	private void Start()
	{
		this.menuButton.ButtonPressedEvent += this.OnMenu;
		// Two short tweens move the info text off-screen to x = -35 so it starts hidden.
		Sequence sequence = new Sequence(new SequenceParms().UpdateType(UpdateType.TimeScaleIndependentUpdate));
		sequence.Append(HOTween.To(this.infoText.transform, 0.1f, new TweenParms().Prop("localPosition", new Vector3(-35f, 0f, 0f)).Ease(EaseType.EaseOutExpo)));
		sequence.Append(HOTween.To(this.infoText.transform, 0.1f, new TweenParms().Prop("localPosition", new Vector3(-35f, 0f, 0f)).Ease(EaseType.EaseInExpo)));
		sequence.Play();
		// Without boost equipment the boost button is scaled to zero, which hides it.
		if (!Main.GetSingle().nowcarData.boostEquip)
		{
			this.boostButton.gameObject.transform.localScale = new Vector3(0f, 0f, 0f);
		}
		// attack counts started runs. Story and endless save it, show it after 0.5 s and hide the
		// championship timer, while championship resets that timer to zero.
		Main.GetSingle().attack++;
		if (Main.GetSingle().mode == Main.STORY || Main.GetSingle().mode == Main.ENDLESS)
		{
			ES2.Save(Main.GetSingle().attack, "story.txt?tag=attack");
			Main.GetSingle().timeManager.AddDelayFunction("ShowDay", base.gameObject, 0.5f);
			Main.GetSingle().Save();
			this.championtimetxt.transform.localScale = new Vector3(0f, 0f, 0f);
		}
		if (Main.GetSingle().mode == Main.CHAMPIONSHIP)
		{
			this.championtimetxt.Text = "00:00.00s";
			this.championtime = 0f;
		}
		this.distan = 0f;
	}
}
