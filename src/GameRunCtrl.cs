/*
 * Per-race controller. Start registers it with Main, sets up or instantiates the car, places it
 * upright at the start point, hooks up the camera and UI, loads this scene's saved best distance
 * and enters the ready state. FixedUpdate then activates boxes tagged "Box" one at a time as the
 * car comes within 60 units. It also caps breakBoxlist at breakBoxLimite and removes pieces left
 * behind the camera. gameState is a plain string that other scripts compare against the static
 * state names.
 */
using System.Collections.Generic;

using UnityEngine;
using Holoville.HOTween;

public class GameRunCtrl : MonoBehaviour
{
	public CameraFollow carCamera;

	public CarCtrl car;

	public GameRunUI gameRunUi;

	public Transform start;

	public Transform end;

	public float maxdistan;

	public int monsterKill;

	public List<GameObject> boxlist;

	public List<GameObject> breakBoxlist;

	public int breakBoxLimite = 100;

	/// <summary>
	/// State names are compared by value against gameState, both here and in GameRunUI and the
	/// pickups.
	/// </summary>
	public static string run = "run";

	public static string gameover = "gameover";

	public static string win = "win";

	public static string ready = "ready";

	public static string howtoplay = "howtoplay";

	public float distanMoney = 1f;

	public string gameState = "run";

	/// <summary>
	/// Counts FixedUpdate steps before InitBoxList runs: it reaches 0 on the second step, runs the
	/// setup once, then drops to -1 so the setup never repeats.
	/// </summary>
	private int delayfun = 2;

	private void FixedUpdate()
	{
		if (this.delayfun > 0)
		{
			this.delayfun--;
			if (this.delayfun == 0)
			{
				this.InitBoxList();
				this.delayfun--;
			}
		}
		// Only index 0 is checked, so at most one box activates per physics step. InitBoxList's
		// sort keeps the nearest box first.
		if (this.boxlist.Count > 0)
		{
			if (this.boxlist[0].transform.position.x - this.car.transform.position.x < 60f)
			{
				this.boxlist[0].SetActive(true);
				this.boxlist.RemoveAt(0);
			}
		}
		if (this.breakBoxlist.Count > 0)
		{
			// Randomly chosen excess pieces are disposed through an added BreakBoxPice and removed
			// until the count is back to breakBoxLimite, which is 100 by default.
			while (this.breakBoxlist.Count > this.breakBoxLimite)
			{
				int num = UnityEngine.Random.Range(0, this.breakBoxlist.Count);
				this.breakBoxlist[num].AddComponent<BreakBoxPice>().Dispose();
				this.breakBoxlist.RemoveAt(num);
			}
			if (this.breakBoxlist.Count > 0)
			{
				for (int i = 0; i < this.breakBoxlist.Count; i++)
				{
					// Pieces more than 29 units behind the camera are destroyed.
					if (this.carCamera.transform.position.x - this.breakBoxlist[i].transform.position.x > 29f)
					{
						UnityEngine.Object.Destroy(this.breakBoxlist[i]);
						this.breakBoxlist.RemoveAt(i);
					}
				}
			}
		}
	}

	private void InitBoxList()
	{
		// FindGameObjectsWithTag returns only active objects, so the list must be gathered before
		// the boxes are deactivated just below.
		this.boxlist = new List<GameObject>(GameObject.FindGameObjectsWithTag("Box"));
		this.boxlist.Sort(GameRunCtrl.SortByPositionX);
		for (int i = 0; i < this.boxlist.Count; i++)
		{
			this.boxlist[i].SetActive(false);
		}
	}

	public void SetGameState(string t)
	{
		this.gameState = t;
	}

	/// <summary>
	/// Orders boxes by X position so they are woken in driving order.
	/// </summary>
	private static int SortByPositionX(GameObject o1, GameObject o2)
	{
		Vector3 position = o1.transform.position;
		return position.x.CompareTo(o2.transform.position.x);
	}

	private void Start()
	{
		Main.GetSingle().gameRunctrl = this;
		// A car already assigned in the scene is used as it is. Otherwise the prefab at the
		// Resources path Car/<carName>/<carName> is instantiated, placed at the start point and
		// has FixData applied.
		if (this.car)
		{
			this.car.StupCar(false);
		}
		else
		{
			this.car = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load(string.Concat("Car/", Main.GetSingle().nowcarData.carName, "/", Main.GetSingle().nowcarData.carName)))).GetComponent<CarCtrl>();
			this.car.gameObject.transform.position = this.start.position;
			this.car.FixData();
			this.car.StupCar(false);
		}
		// Endless mode records the car's starting boost and fuel on RunnerCtrl; pickups refill up
		// to these values.
		if (Main.GetSingle().mode == Main.ENDLESS)
		{
			Debug.Log("endless");
			GameObject.Find("RunnerCtrl").GetComponent<RunnerCtrl>().carmaxboost = this.car.boostTime;
			GameObject.Find("RunnerCtrl").GetComponent<RunnerCtrl>().carmaxfuel = this.car.fuel;
		}
		// The car is made kinematic while it is moved to the start and set upright, then made
		// dynamic again before SetStop.
		this.car.rigidbody2D.isKinematic = true;
		this.car.gameObject.transform.position = this.start.position;
		this.car.gameObject.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
		this.car.rigidbody2D.isKinematic = false;
		this.car.SetStop();
		this.gameRunUi.init();
		if (Main.GetSingle().isMusicOn)
		{
			Main.GetSingle().PlayMyMusic("music", 1f);
		}
		this.carCamera.player = this.car.gameObject.transform;
		this.carCamera.xMargin = this.car.cameraAnchor.x;
		this.carCamera.yMargin = this.car.cameraAnchor.y;
		// The best distance is stored per scene under a key built from the level name. A first run
		// saves 0.01 but uses 0 for this race.
		if (!ES2.Exists(string.Concat("story.txt?tag=", Application.loadedLevelName, "maxdistance")))
		{
			ES2.Save(0.01f, string.Concat("story.txt?tag=", Application.loadedLevelName, "maxdistance"));
			this.maxdistan = 0f;
		}
		else
		{
			this.maxdistan = ES2.Load<float>(string.Concat("story.txt?tag=", Application.loadedLevelName, "maxdistance"));
		}
		this.SetGameState(GameRunCtrl.ready);
	}
}
