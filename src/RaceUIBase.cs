/*
 * Shows the race screens on RaceManager's calls and feeds the hero's controls: HUD button presses
 * set the inherited steer, accelerate, brake and handbrake fields, and Update takes steer from
 * device tilt when tilt control is chosen. Setup must run first, since it stores the manager that
 * every button handler calls and it hides all windows. The pause dialog is instantiated under this
 * object and destroyed on continue, restart or opening settings, and the settings Back button
 * instantiates it again. At the finish, ShowFinishedWindow fills the standings, updates the saved
 * best rank, best time and coins in PlayerPrefs, and records the pass or fail of the level.
 */
using UnityEngine;

/// <summary>
/// Script of the race UI prefab: the countdown, the HUD (whose buttons are also the hero's input),
/// the pause dialog, the settings window and the finish window.
/// </summary>
public class RaceUIBase : UserControlInput, RaceUI {
	// full steer at about 30 degrees of tilt
	private const float TILT_STEER_RATIO = 2f;
	/// <summary>
	/// Shown as the time of a racer that has not finished.
	/// </summary>
	private const string EMPTY_TIME = "--:--.--";
	/// <summary>
	/// Indexed by cup minus Constant.VAL_PASS_GOLD, so this order must match the gold, silver,
	/// copper order in GetCup.
	/// </summary>
	private static readonly string[] CUP_NAMES = new string[]{"gold", "silver", "copper"};

	// windows ========================
	public GameObject racingWindow;
	public GameObject settingWindow;
	public GameObject finishedWindow;
	public GameObject prefabDialogPause;
	public UILabel txtCountDown;
	// racing window (HUD) ============
	public GameObject btnPause;
	public GameObject btnNitro;
	public GameObject btnView;
	public GameObject btnLeft;
	public GameObject btnRight;
	public GameObject btnAccel;
	public GameObject btnBrake;
	public GameObject btnHandBrake;
	public UILabel txtLap;
	// setting window =================
	public UIToggle toggleMusic;
	public UIToggle toggleSound;
	// on: near view
	public UIToggle toggleView;
	// on: steering by tilt
	public UIToggle toggleControl;
	public GameObject btnSettingBack;
	// finished window: one row per racer, front-most first
	public UILabel[] txtStandingNames;
	public UILabel[] txtStandingTimes;
	public UILabel txtCoins;

	/// <summary>
	/// Set only by Setup; every button handler and the pause flow call through it.
	/// </summary>
	private RaceManager mgr;
	private GameObject dialogPause;

	/// <summary>
	/// UIEventListener.Get returns the existing listener and the handlers are assigned, not added,
	/// so calling Setup again replaces them rather than doubling them.
	/// </summary>
	public void Setup(RaceManager mgr) {
		this.mgr = mgr;
		UIEventListener.Get(btnPause).onClick = OnPauseClick;
		UIEventListener.Get(btnNitro).onClick = OnNitroClick;
		UIEventListener.Get(btnView).onClick = OnViewClick;
		UIEventListener.Get(btnLeft).onPress = OnLeftPress;
		UIEventListener.Get(btnRight).onPress = OnRightPress;
		UIEventListener.Get(btnAccel).onPress = OnAccelPress;
		UIEventListener.Get(btnBrake).onPress = OnBrakePress;
		UIEventListener.Get(btnHandBrake).onPress = OnHandBrakePress;
		UIEventListener.Get(toggleMusic.gameObject).onClick = OnMusicToggle;
		UIEventListener.Get(toggleSound.gameObject).onClick = OnSoundToggle;
		UIEventListener.Get(toggleView.gameObject).onClick = OnViewToggle;
		UIEventListener.Get(toggleControl.gameObject).onClick = OnControlToggle;
		UIEventListener.Get(btnSettingBack).onClick = OnSettingBack;
		// Everything starts hidden; the RaceUI calls show each part later.
		racingWindow.SetActive(false);
		settingWindow.SetActive(false);
		finishedWindow.SetActive(false);
		txtCountDown.gameObject.SetActive(false);
	}

	void Update() {
		// Tilt steering: Input.acceleration.x of 0.25 gives steer 0.5, and from 0.5 upward steer
		// is clamped to 1. While the HUD is hidden, steer is left as it is until ShowRacingWindow
		// resets it.
		if(racingWindow.activeSelf && GameSettings.ControlWay == (int)GameSettings.ControlWayEnum.GRAVITY) {
			carSteer = Mathf.Clamp(Input.acceleration.x * TILT_STEER_RATIO, -1f, 1f);
		}
	}

	// 0 hides the countdown
	public void ShowCountDown(int count) {
		// A negative count hides the countdown as well.
		txtCountDown.gameObject.SetActive(count > 0);
		if(count > 0) {
			txtCountDown.text = count.ToString();
		}
	}

	public void ShowRacingWindow(bool first) {
		racingWindow.SetActive(true);
		// steering buttons only when steering by keys
		bool keys = GameSettings.ControlWay == (int)GameSettings.ControlWayEnum.KEY;
		btnLeft.SetActive(keys);
		btnRight.SetActive(keys);
		// Clears steer so that a button or tilt value from before a pause does not carry over.
		carSteer = 0f;
		if(first) {
			// Only the first showing resets the lap label; reopening after a pause keeps the
			// current lap.
			NewLap(0);
		}
	}

	public void HideRacingWindow() {
		racingWindow.SetActive(false);
	}

	public void ShowPauseWindow() {
		// A new dialog is made each time and parented with a reset local transform, so it sits at
		// this UI's origin and scale.
		dialogPause = Instantiate(prefabDialogPause) as GameObject;
		dialogPause.transform.parent = transform;
		dialogPause.transform.localPosition = Vector3.zero;
		dialogPause.transform.localRotation = Quaternion.identity;
		dialogPause.transform.localScale = Vector3.one;
	}

	void ClosePauseWindow() {
		Destroy(dialogPause);
	}

	public void ContinueRace() {
		ClosePauseWindow();
		mgr.Resume();
	}

	public void RestartRace() {
		ClosePauseWindow();
		mgr.RestartGame();
	}

	public void ShowSettingWindow() {
		ClosePauseWindow();
		settingWindow.SetActive(true);
		// The toggles are read back from GameSettings each time the window opens.
		toggleMusic.value = GameSettings.MusicSwitch == (int)GameSettings.SwitchEnum.ON;
		toggleSound.value = GameSettings.SoundSwitch == (int)GameSettings.SwitchEnum.ON;
		toggleView.value = GameSettings.ViewIndex == (int)GameSettings.ViewIndexEnum.Near;
		toggleControl.value = GameSettings.ControlWay == (int)GameSettings.ControlWayEnum.GRAVITY;
	}

	/// <summary>
	/// Standings with times; then the hero's best rank and time for the level select screen, its
	/// coins picked up plus the reward for its place and for a new best time, and the pass count
	/// and pass events.
	/// </summary>
	public void ShowFinishedWindow() {
		finishedWindow.SetActive(true);
		RaceRegister[] registers = mgr.registers;
		// Row i shows registers[i], so the order of the registers is the order of the standings;
		// both label arrays need at least PlayerCount entries.
		for(int i = 0 ; i < mgr.PlayerCount ; i++) {
			txtStandingNames[i].text = registers[i].vehicle.namePlayer;
			txtStandingTimes[i].text = registers[i].finished ? Utils.convertTime2String(registers[i].totalTime) : EMPTY_TIME;
		}
		
		RaceRegister hero = mgr.racer.register;
		// standing is zero-based and rank one-based, so standing 0 gives rank 1.
		int rank = hero.standing + 1;
		int index = PayLogic.GetCurrentLevelIndex(RaceConfig.raceMode);
		LevelInfo info = RaceConfig.GetLevelInfo(index, RaceConfig.raceMode);
		string key = Constant.GetKeyLevelRank(info.Id);
		// -1 marks no saved rank; a lower rank is better, so rank 2 replaces a saved 3 but not a
		// saved 1.
		int bestRank = PlayerPrefs.GetInt(key, -1);
		if(bestRank < 0 || rank < bestRank) {
			PlayerPrefs.SetInt(key, rank);
		}
		// The place reward is indexed by zero-based standing; for example, 12 coins picked up plus
		// a place reward of 50 gives 62.
		int coins = hero.coins + info.Reward2ResultArray[hero.standing];
		key = Constant.GetKeyLevelRecord(info.Id);
		float record = PlayerPrefs.GetFloat(key, -1);
		// A lower total time is a record and earns Reward2NewRecord; the first finish, with no
		// saved time, always counts as one.
		if(record < 0 || hero.totalTime < record) {
			PlayerPrefs.SetFloat(key, hero.totalTime);
			coins += info.Reward2NewRecord;
		}
		
		// The amount banked is the same amount shown.
		PayConstant.AddCoin2Bank(coins);
		txtCoins.text = coins.ToString();
		
		SavePass(info, rank, hero.totalTime);
	}

	public void NewLap(int lap) {
		// lap is zero-based: NewLap(0) with 3 circles shows "1/3".
		txtLap.text = (lap + 1) + "/" + RaceManager.levelConfig.circles;
	}

	// pass ===========================
	/// <summary>
	/// The level pass key keeps the best cup (Constant.VAL_PASS_GOLD..VAL_PASS_COPPER); the pass
	/// count of the race mode grows on a level's first pass.
	/// </summary>
	void SavePass(LevelInfo info, int rank, float time) {
		// The play count grows on every finish, whether the level is passed or failed.
		string key = Constant.GetKeyLevelPlayCount(info.Id);
		PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key, 0) + 1);
		Constant.CheckFirstEndRace();
		
		int cup = GetCup(info, rank, time);
		// On a fail it returns here, so the pass count and the best cup change only on a pass.
		if(cup == Constant.VAL_UNPASS) {
			PlatformUtil.FailLevel(info.Id);
			return;
		}
		PlatformUtil.FinishLevel(info.Id);
		
		bool career = RaceConfig.raceMode.Equals("career");
		string keyCount = career ? Constant.KEY_PASS_LEVEL_COUNT : Constant.KEY_PASS_LEVEL4QUICK_COUNT;
		int passCount = PlayerPrefs.GetInt(keyCount, 0);
		key = Constant.GetKeyLevelPass(info.Id);
		int bestCup = PlayerPrefs.GetInt(key, Constant.VAL_UNPASS);
		// A level with no saved cup is being passed for the first time, the only case that raises
		// the mode's pass count.
		if(bestCup == Constant.VAL_UNPASS) {
			PlayerPrefs.SetInt(keyCount, ++passCount);
		}
		// Gold has the lowest value (VAL_PASS_GOLD + 0), so a saved silver is replaced by gold but
		// never by copper.
		if(bestCup == Constant.VAL_UNPASS || cup < bestCup) {
			PlayerPrefs.SetInt(key, cup);
		}
		
		// The name passed on is for the cup won in this race, not the saved best.
		Constant.CheckFirstPassRace(info, CUP_NAMES[cup - Constant.VAL_PASS_GOLD]);
		if(career) {
			Constant.CheckFirstPassRaceCareerAll(passCount);
		} else {
			Constant.CheckFirstPassRaceQuickAll(passCount);
		}
	}

	/// <summary>
	/// The best cup whose condition is set (above 0) and met: a place for play mode 1, seconds for
	/// play mode 2 (time race).
	/// </summary>
	static int GetCup(LevelInfo info, int rank, float time) {
		int[] conditions = new int[]{info.ConditionGold, info.ConditionSilver, info.ConditionCopper};
		// Play mode 2 compares seconds, the others the rank. Rank 2 against conditions 1, 3, 0
		// misses gold and gets silver; a time of 95.5 against 90, 100, 120 also gets silver.
		float value = info.PlayModeIndex == 2 ? time : rank;
		for(int i = 0 ; i < conditions.Length ; i++) {
			// A condition of 0 or less means that cup is not offered.
			if(conditions[i] > 0 && value <= conditions[i]) {
				return Constant.VAL_PASS_GOLD + i;
			}
		}
		return Constant.VAL_UNPASS;
	}

	// HUD buttons ====================
	void OnPauseClick(GameObject button) {
		mgr.Pause();
	}

	void OnNitroClick(GameObject button) {
		mgr.racer.FireNitro();
		Constant.CheckFirstUseN2O();
	}

	void OnViewClick(GameObject button) {
		mgr.SwitchCameraView();
	}

	void OnLeftPress(GameObject button, bool pressed) {
		// Releasing either steering button sets steer to 0, even if the other button is still
		// held.
		carSteer = pressed ? -1f : 0f;
	}

	void OnRightPress(GameObject button, bool pressed) {
		carSteer = pressed ? 1f : 0f;
	}

	void OnAccelPress(GameObject button, bool pressed) {
		accelKey = pressed;
	}

	void OnBrakePress(GameObject button, bool pressed) {
		brakeKey = pressed;
	}

	void OnHandBrakePress(GameObject button, bool pressed) {
		handBrake = pressed;
	}

	// setting window =================
	void OnMusicToggle(GameObject toggle) {
		// Each toggle handler flips the setting and then sets the checkbox from it, so the
		// checkbox follows GameSettings whatever state the click left it in.
		GameSettings.MusicSwitch = GameSettings.MusicSwitch == (int)GameSettings.SwitchEnum.ON ? (int)GameSettings.SwitchEnum.OFF : (int)GameSettings.SwitchEnum.ON;
		toggleMusic.value = GameSettings.MusicSwitch == (int)GameSettings.SwitchEnum.ON;
	}

	void OnSoundToggle(GameObject toggle) {
		GameSettings.SoundSwitch = GameSettings.SoundSwitch == (int)GameSettings.SwitchEnum.ON ? (int)GameSettings.SwitchEnum.OFF : (int)GameSettings.SwitchEnum.ON;
		toggleSound.value = GameSettings.SoundSwitch == (int)GameSettings.SwitchEnum.ON;
	}

	void OnViewToggle(GameObject toggle) {
		GameSettings.ViewIndex = GameSettings.ViewIndex == (int)GameSettings.ViewIndexEnum.Near ? (int)GameSettings.ViewIndexEnum.Far : (int)GameSettings.ViewIndexEnum.Near;
		toggleView.value = GameSettings.ViewIndex == (int)GameSettings.ViewIndexEnum.Near;
		// Toggle on means the near view, so the camera call gets true for the far view.
		mgr.SetCameraView(!toggleView.value);
	}

	void OnControlToggle(GameObject toggle) {
		GameSettings.ControlWay = GameSettings.ControlWay == (int)GameSettings.ControlWayEnum.GRAVITY ? (int)GameSettings.ControlWayEnum.KEY : (int)GameSettings.ControlWayEnum.GRAVITY;
		// The left and right buttons appear or hide only at the next ShowRacingWindow; tilt is
		// read from the next Update.
		toggleControl.value = GameSettings.ControlWay == (int)GameSettings.ControlWayEnum.GRAVITY;
	}

	void OnSettingBack(GameObject button) {
		settingWindow.SetActive(false);
		// Back leads to a new pause dialog, not straight back to the race.
		ShowPauseWindow();
	}
}
