using System.Globalization;
using UnityEngine;

/// <summary>
/// The game's one lasting object: mode, money and the current car, kept across scene loads.
/// </summary>
public class Main : MonoBehaviour {
	public const int STORY = 0;
	public const int ENDLESS = 1;
	public const int CHAMPIONSHIP = 2;
	public int mode = STORY;
	public int money;
	public int attack;
	public int carid;
	public CarData nowcarData;
	public GameRunCtrl gameRunctrl;
	public CarSelectCtrl carselect;
	public TimeManager timeManager;
	public ShowFps showfps;
	public bool isSoundOn = true;
	public bool isMusicOn = true;
	static Main single;

	/// <summary>
	/// Creates Main on first use, on its own GameObject that survives scene loads.
	/// </summary>
	public static Main GetSingle() {
		if (!single) {
			GameObject go = new GameObject("Main");
			DontDestroyOnLoad(go);
			single = go.AddComponent<Main>();
		}
		return single;
	}

	void Awake () {
		timeManager = gameObject.AddComponent<TimeManager>();
		showfps = gameObject.AddComponent<ShowFps>();
		if (ES2.Exists("story.txt?tag=money")) money = ES2.Load<int>("story.txt?tag=money");
		if (ES2.Exists("story.txt?tag=attack")) attack = ES2.Load<int>("story.txt?tag=attack");
	}

	public void AddMoney(int n) {
		money += n;
		Save();
	}

	/// <summary>
	/// Writes the money, and the current car's data under its carid, which CarSelectCtrl reads back.
	/// </summary>
	public void Save() {
		ES2.Save(money, "story.txt?tag=money");
		if (nowcarData != null) ES2.Save(nowcarData, "story.txt?tag=car" + carid);
	}

	/// <summary>
	/// Thousands grouped: 12500 gives "12,500".
	/// </summary>
	public static string ReturnMoneytxt(int n) {
		return n.ToString("#,0", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Minutes, seconds and hundredths: 75.5 gives "01:15.50s".
	/// </summary>
	public static string ReturnTime(float seconds) {
		int minutes = (int)(seconds / 60f);
		return string.Format(CultureInfo.InvariantCulture, "{0:00}:{1:00.00}s", minutes, seconds - minutes * 60);
	}

	public void PlaySoundEffect(string name) {
		if (isSoundOn) AudioController.Play(name);
	}

	/// <summary>
	/// The fourth value is a delay in seconds before the sound starts.
	/// </summary>
	public void PlaySoundEffect(string name, float volume, float pitch, float delay, float x) {
		if (isSoundOn) AudioController.Play(name, volume, delay);
	}

	public void PlaySoundEffect2(string name) {
		PlaySoundEffect(name);
	}

	public void PlayMyMusic(string name, float volume) {
		if (isMusicOn) AudioController.PlayMusic(name, volume);
	}

	public void showads() {
		Ads.ShowInterstitial();
	}
}
