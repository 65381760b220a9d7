/*
 * Shows the end-of-run panel when the game is over. It saves a new best distance, shows ads, may
 * set up a timed coin offer in endless mode, pays out the run's cash, pauses the game and slides
 * the panel in. In story mode a tween raises nowdistance to the run distance, and Update redraws
 * the bar, marker and cash lines from it; other modes write the text once.
 */
using UnityEngine;
using Holoville.HOTween;
public class AttackCompleteMenu : MonoBehaviour {
	/// <summary>
	/// Tweened by Show in story mode; Update reads it each frame to size the bar and count the cash
	/// up.
	/// </summary>
	public float nowdistance;
	public tk2dTiledSprite caob;
	public EasyFontTextMesh text;
	public Transform caok;
	public tk2dButton retryButton;
	public tk2dButton garageButton;
	/// <summary>
	/// Set only by Show, so Update does nothing until the panel has been opened.
	/// </summary>
	bool isStart;
	void Start () {
		retryButton.ButtonPressedEvent+=OnClick;
		garageButton.ButtonPressedEvent+=OnClick;
	}
	
	/// <summary>
	/// Both buttons share this handler and are told apart by GameObject name. Time scale is set
	/// back to 1 because Show sets it to 0, and Unity keeps that value across scene loads.
	/// </summary>
	void OnClick(tk2dButton evt){
		if (evt.gameObject.name=="retryButton") {
			Time.timeScale=1f;
			SceneChange.ChangeScene(Application.loadedLevelName);
		}
		if (evt.gameObject.name=="GarageButton") {
			Time.timeScale=1f;
			if(Main.GetSingle().mode!=Main.ENDLESS)SceneChange.ChangeScene("carselect");
			else SceneChange.ChangeScene("carselectendless");
		}
	}

	static int GetUnixTime(){
		// Ticks are 100 ns units, so dividing the span since 1970 by TicksPerSecond gives whole
		// seconds.
		long retval=System.DateTime.UtcNow.Ticks-System.DateTime.Parse("01/01/1970 00:00:00").Ticks;
		retval=retval/System.TimeSpan.TicksPerSecond;
		return (int)retval;
	}
	//显示此界面
	public void Show(){
		Debug.Log("Showing from Attack Complete menu");
		// Acts only at game over; in any other state the call does nothing.
		if (Main.GetSingle().gameRunctrl.gameState==GameRunCtrl.gameover) {
			if(Main.GetSingle().gameRunctrl.gameRunUi.distan>Main.GetSingle().gameRunctrl.maxdistan){
				ES2.Save(Main.GetSingle().gameRunctrl.gameRunUi.distan, "story.txt?tag="+Application.loadedLevelName+"maxdistance" );
			}
			Instantiate(Resources.Load("housead"));
			Main.GetSingle().showads();
			Debug.Log("ATTACK OVER AD SHOWING NOW");
			// Counts game-over screens. In endless mode a sale is set up once the count exceeds 30
			// minus carid; for example, carid 2 triggers when the count reaches 29. After that the
			// count restarts at 1.
			PlayerPrefs.SetInt("nextaanbieding",PlayerPrefs.GetInt("nextaanbieding")+1);
			if(Main.GetSingle().mode == Main.ENDLESS)
			{
				if(PlayerPrefs.GetInt("nextaanbieding") > 30 - Main.GetSingle().carid)
				{
					if(Main.GetSingle().carid == 0)
					{
						// Every branch ends the sale 600 seconds from now with the same prices;
						// carid only picks the coin amount, and any other id gets the largest.
						PlayerPrefs.SetInt("saletime",GetUnixTime()+600);
						PlayerPrefs.SetString("salecostvan","4.99");
						PlayerPrefs.SetString("salecost","1.99");
						PlayerPrefs.SetInt("salecoins",5000);
						PlayerPrefs.SetString("offerid","offer");
					}else if(Main.GetSingle().carid == 1)
					{
						PlayerPrefs.SetInt("saletime",GetUnixTime()+600);
						PlayerPrefs.SetString("salecostvan","4.99");
						PlayerPrefs.SetString("salecost","1.99");
						PlayerPrefs.SetInt("salecoins",7500);
						PlayerPrefs.SetString("offerid","offer");
					}else if(Main.GetSingle().carid == 2)
					{
						PlayerPrefs.SetInt("saletime",GetUnixTime()+600);
						PlayerPrefs.SetString("salecostvan","4.99");
						PlayerPrefs.SetString("salecost","1.99");
						PlayerPrefs.SetInt("salecoins",12500);
						PlayerPrefs.SetString("offerid","offer");
					}else if(Main.GetSingle().carid == 3)
					{
						PlayerPrefs.SetInt("saletime",GetUnixTime()+600);
						PlayerPrefs.SetString("salecostvan","4.99");
						PlayerPrefs.SetString("salecost","1.99");
						PlayerPrefs.SetInt("salecoins",50000);
						PlayerPrefs.SetString("offerid","offer");
					}else if(Main.GetSingle().carid == 4)
					{
						PlayerPrefs.SetInt("saletime",GetUnixTime()+600);
						PlayerPrefs.SetString("salecostvan","4.99");
						PlayerPrefs.SetString("salecost","1.99");
						PlayerPrefs.SetInt("salecoins",750000);
						PlayerPrefs.SetString("offerid","offer");
					}else if(Main.GetSingle().carid == 5)
					{
						PlayerPrefs.SetInt("saletime",GetUnixTime()+600);
						PlayerPrefs.SetString("salecostvan","4.99");
						PlayerPrefs.SetString("salecost","1.99");
						PlayerPrefs.SetInt("salecoins",5000000);
						PlayerPrefs.SetString("offerid","offer");
					}else if(Main.GetSingle().carid == 6)
					{
						PlayerPrefs.SetInt("saletime",GetUnixTime()+600);
						PlayerPrefs.SetString("salecostvan","4.99");
						PlayerPrefs.SetString("salecost","1.99");
						PlayerPrefs.SetInt("salecoins",12500000);
						PlayerPrefs.SetString("offerid","offer");
					}else
					{
						PlayerPrefs.SetInt("saletime",GetUnixTime()+600);
						PlayerPrefs.SetString("salecostvan","4.99");
						PlayerPrefs.SetString("salecost","1.99");
						PlayerPrefs.SetInt("salecoins",50000000);
						PlayerPrefs.SetString("offerid","offer");
					}
					PlayerPrefs.SetInt("nextaanbieding",1);
				}
			}
			// The story payout is distan times distanMoney divided by 4, plus monsterKill,
			// truncated to int. For example, distan 2 and distanMoney 100 give 50 plus kills.
			if(Main.GetSingle().mode == Main.STORY) Main.GetSingle().AddMoney((int)(Main.GetSingle().gameRunctrl.gameRunUi.distan * Main.GetSingle().gameRunctrl.distanMoney/4f + Main.GetSingle().gameRunctrl.monsterKill));
			else Main.GetSingle().AddMoney(GameObject.Find("RunnerCtrl").GetComponent<RunnerCtrl>().ReturnMoney()+Main.GetSingle().gameRunctrl.monsterKill);
			// Pausing stops gameplay, and the tweens below use time-scale-independent updates so
			// the panel still slides and counts while paused.
			Time.timeScale=0f;
			transform.localPosition=new Vector3(0,25,0);
			HOTween.To(transform,0.5f,new TweenParms().Prop("localPosition",new Vector3(0,0,0)).Ease(EaseType.EaseOutBack).UpdateType(UpdateType.TimeScaleIndependentUpdate));
			// Counting is delayed 0.5 s so it starts after the 0.5 s slide-in.
			if(Main.GetSingle().mode == Main.STORY) HOTween.To(this,1f,new TweenParms().Prop("nowdistance", Main.GetSingle().gameRunctrl.gameRunUi.distan).Ease(EaseType.Linear).UpdateType(UpdateType.TimeScaleIndependentUpdate).Delay(0.5f));
			else text.Text="Distance:$"+Main.ReturnMoneytxt(GameObject.Find("RunnerCtrl").GetComponent<RunnerCtrl>().ReturnMoney())+"\nMonsters Kill:$"+Main.ReturnMoneytxt(Main.GetSingle().gameRunctrl.monsterKill)+"\nTotal Cash:$"+Main.ReturnMoneytxt(GameObject.Find("RunnerCtrl").GetComponent<RunnerCtrl>().ReturnMoney()+Main.GetSingle().gameRunctrl.monsterKill);
			// The marker starts at the stored best distance, scaled by the same 11.4 factor that
			// Update uses.
			caok.localPosition=new Vector3(11.4f*Main.GetSingle().gameRunctrl.maxdistan,caok.transform.localPosition.y,caok.localPosition.z);
			isStart=true;
		}
	}
	void Update () {
		if (isStart) {
			if(Main.GetSingle().mode == Main.STORY){
			caob.dimensions=new Vector2(6+nowdistance*230,26.81549f);
			// The marker only moves forward, so it stays at the old best until the animated
			// distance passes it.
			if(nowdistance*11.4f>caok.localPosition.x) caok.localPosition=new Vector3(nowdistance*11.4f,caok.transform.localPosition.y,caok.localPosition.z);
			// Uses the payout formula from Show on the animated distance, so the lines count up to
			// the amount already added.
			text.Text="Distance:$"+Main.ReturnMoneytxt((int)(nowdistance*Main.GetSingle().gameRunctrl.distanMoney/4f))+"\nMonsters Kill:$"+Main.ReturnMoneytxt(Main.GetSingle().gameRunctrl.monsterKill)+"\nTotal Cash:$"+Main.ReturnMoneytxt((int)(nowdistance*Main.GetSingle().gameRunctrl.distanMoney/4f+Main.GetSingle().gameRunctrl.monsterKill));}
		}
	}
}
