/*
 * Runs the map selection screen and defines the per-level data it shows. Start launches the Init
 * coroutine, which over several frames sets the background music, fills in the hero header, builds
 * one item per level in a horizontal scroll view, and scrolls to the saved level. Each frame,
 * Update closes the topmost dialog on Escape, tracks the scroll position to detect when a drag
 * settles on a level, and plays the short linear scroll started by the previous and next buttons.
 * Whenever a level becomes current, UpdateLevelInfo rebuilds the cup, result, info and player
 * panels from its LevelInfo. For a locked level, the continue button starts a purchase through
 * PayLogic.BuyLevel, and BuyLevelCallback unlocks either that level or every level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Uses levelIndex as the single notion of the current level. Only the snap detection in Update and
/// the clamp in Init change it, so the arrow buttons change it indirectly, by moving the scroll
/// view until it settles.
/// </summary>
public class EventListen2Map : MonoBehaviour {

    /// <summary>
    /// The last three sampled x positions of viewScroll, oldest first. They stay 0 until Init
    /// resets all three to the panel's resting x, so Update's motion tests compare against 0 during
    /// the first frames.
    /// </summary>
    private int p0, p1, p2;
    private string sceneNameCurrent;
    /// <summary>
    /// Index into levelShowList of the centred level. The same index is passed to
    /// RaceConfig.GetLevelInfo together with the race mode.
    /// </summary>
    private int levelIndex;
    private GameObject soundBackground;
    public GameObject btnPersonal;
    public GameObject btnCharge;
    public GameObject btnContinue;
    public GameObject btnMapSelPre;
    public GameObject btnMapSelNext;
    public GameObject btnSelPre;
    public GameObject btnSelNext;
    public GameObject btnBack;
    public UISprite picIconName;
    public UILabel txtHeroName;
    public UILabel txtInstanceCount;
    public UILabel txtCoinCount;
    public GameObject panCup;
    public GameObject panCupGold;
    public GameObject panCupSilver;
    public GameObject panCupCopper;
    public UILabel txtConditionGold;
    public UILabel txtConditionSilver;
    public UILabel txtConditionCopper;
    public UILabel txtCoinGold;
    public UILabel txtCoinSilver;
    public UILabel txtCoinCopper;
    public GameObject imgLoading;
    public GameObject viewScroll;
    public GameObject mapGrid;
    public GameObject panResult;
    public UILabel txtRank;
    public UILabel txtRecord;
    public UILabel txtNewRecord;
    public GameObject panInfo;
    public UILabel txtMapName;
    public UILabel txtRule;
    public UISprite iconCar;
    public UILabel txtCar;
    public GameObject panPlayers;
    public TweenAlpha bgLight;
    /// <summary>
    /// Set by the first LoadCarSelect call so that repeated clicks during the load delay start only
    /// one scene load.
    /// </summary>
    private bool isEntrying;
    /// <summary>
    /// Start and change of the button-driven scroll tween. The change is always one itemWidth in
    /// either direction.
    /// </summary>
    private Vector3 sourceViewScrollPos, deltaViewScrollPos;
    private Vector4 sourceViewScrollClipRange, deltaViewScrollClipRange;
    /// <summary>
    /// The tween runs while duration2ViewScroll is above 0. Update adds Time.deltaTime to
    /// elapsed2ViewScroll until it reaches the duration, then sets both back to 0.
    /// </summary>
    private float duration2ViewScroll, elapsed2ViewScroll;
    public GameObject ItemLevelPrefab;
    public GameObject ItemInstancePrefab;
    public GameObject itemPlayerPrefab;
    public GameObject dialogStorePrefab;
    public GameObject viewPersonalPrefab;
    public GameObject panLock;
    /// <summary>
    /// Replaced in Init by a reference to RaceConfig's career or quick list. It stays this empty
    /// list if the race mode is neither of those.
    /// </summary>
    private List<string> levelShowList = new List<string>();
    /// <summary>
    /// Spacing between level items in scroll units. It is also the step of one arrow-button scroll
    /// and the unit for snap detection.
    /// </summary>
    private int itemWidth = 480;

	/// <summary>
	/// Both pairs of previous and next buttons share the same handlers. The null checks let a scene
	/// omit any of these buttons.
	/// </summary>
	void Awake() {
		if (null != btnPersonal) UIEventListener.Get(btnPersonal).onClick = ShowPersonal;
		if (null != btnCharge) UIEventListener.Get(btnCharge).onClick = ShowStore;
        if (null != btnContinue) UIEventListener.Get(btnContinue).onClick = ShowNext;
        if (null != btnMapSelPre) UIEventListener.Get(btnMapSelPre).onClick = SelMapPre;
        if (null != btnMapSelNext) UIEventListener.Get(btnMapSelNext).onClick = SelMapNext;
        if (null != btnSelPre) UIEventListener.Get(btnSelPre).onClick = SelMapPre;
        if (null != btnSelNext) UIEventListener.Get(btnSelNext).onClick = SelMapNext;
        if (null != btnBack) UIEventListener.Get(btnBack).onClick = Back;
	}

	void Start() {
		sceneNameCurrent = Application.loadedLevelName;
		// Time.deltaTime scales with timeScale, so the scroll tween in Update only advances when
		// this is non-zero.
		Time.timeScale = 1f;
        Constant.CheckFirstIntoMap();
        StartCoroutine(Init());
	}

    /// <summary>
    /// Each yield return null defers the next stage to a later frame, so Update already runs while
    /// the level items are still being built.
    /// </summary>
    private IEnumerator Init() {
        // init sound background
        soundBackground = GameObject.FindGameObjectWithTag("SoundBackground");
        if (null != soundBackground) {
            // Only the ON and OFF values act. Any other setting leaves the audio as it is.
            switch (GameSettings.MusicSwitch) {
            case (int)GameSettings.SwitchEnum.ON:
                if (!soundBackground.audio.isPlaying) {
                    soundBackground.audio.Play();
                }
                break;
            case (int)GameSettings.SwitchEnum.OFF:
                if (soundBackground.audio.isPlaying) {
                    soundBackground.audio.Stop();
                }
                break;
            }
        }

        // init heroinfo
        txtHeroName.text = PlayerPrefs.GetString("hero_name", "Hero");
        picIconName.spriteName = PlayerPrefs.GetString("hero_icon", "head_u_01");
        // The denominator is the career list size whatever the current race mode is.
        txtInstanceCount.text = PlayerPrefs.GetInt("pass_level_count", 0) + " / " + RaceConfig.LevelShowList2Career.Count;
        txtCoinCount.text = PayConstant.CoinBank.ToString();

        yield return null;

        // init level
        if (RaceConfig.raceMode.Equals("career")) {
            levelShowList = RaceConfig.LevelShowList2Career;
        } else if (RaceConfig.raceMode.Equals("quick")) {
            levelShowList = RaceConfig.LevelShowList2Quick;
        }
        // Items are laid out left to right at x = itemWidth × index. For example, index 3 sits at
        // x 1440, under the object that carries UICenterOnChild.
        for (int index = 0; index < levelShowList.Count; index++) {
            LevelInfo info = RaceConfig.GetLevelInfo(index, RaceConfig.raceMode);
            GameObject itemLevel = (GameObject)Instantiate(ItemInstancePrefab);
            itemLevel.transform.parent = viewScroll.GetComponentInChildren<UICenterOnChild>().transform;
            itemLevel.transform.localPosition = new Vector3(itemWidth * index, -10f, 0f);
            itemLevel.transform.localScale = new Vector3(1f, 1f, 1f);
            itemLevel.GetComponent<EventListen2ItemInstance>().ShowInfo(info);
        }
        // The loading image is removed only after every level item has been created.
        Destroy(imgLoading);

        yield return null;

        // init view scroll
        p2 = p1 = p0 = (int)viewScroll.transform.localPosition.x;
        levelIndex = PayLogic.GetCurrentLevelIndex(RaceConfig.raceMode);
        // Clamps the saved index into the list range. For example, a saved index of 7 with 5
        // levels becomes 4.
        if (levelIndex < 0) {
            levelIndex = 0;
        }
        if (levelIndex > levelShowList.Count - 1) {
            levelIndex = levelShowList.Count - 1;
        }
        // Moving the panel left and its clip range right by the same amount keeps the visible
        // window fixed on screen while the content slides. Index 2 gives a panel x 960 lower than
        // at rest and a clip x 960 higher.
        viewScroll.transform.localPosition += new Vector3(-itemWidth * levelIndex, 0f, 0f);
        viewScroll.GetComponent<UIPanel>().clipRange += new Vector4(itemWidth * levelIndex, 0f, 0f, 0f);
        UpdateLevelInfo();

        yield return null;
    }

	void Update() {
        // Escape closes one layer per key press, in this order: alert dialog, store dialog,
        // personal view, and otherwise a return to the main scene.
        if (Input.GetKeyUp(KeyCode.Escape)) {
            GameObject dialogAlert = GameObject.FindGameObjectWithTag("DialogAlert");
            if (dialogAlert != null) {
                EventListen2DialogAlert el = dialogAlert.GetComponent<EventListen2DialogAlert>();
                // The alert is dismissed through its own cancel handler instead of being
                // destroyed.
                el.OnDialogCanceled(null);
                return;
            }
            GameObject dialogStore = GameObject.FindGameObjectWithTag("DialogStore");
            if (dialogStore != null) {
                DestroyImmediate(dialogStore);
                return;
            }
            GameObject dialogPersonal = GameObject.FindGameObjectWithTag("ViewPersonal");
            if (dialogPersonal != null) {
                EventListen2ViewPersonal el = dialogPersonal.GetComponent<EventListen2ViewPersonal>();
                el.Back(null);
                return;
            }
            Back(null);
        }

        // Shifts the sampling window by one frame so that p2 always holds this frame's x.
        p0 = p1;
        p1 = p2;
        p2 = (int)viewScroll.transform.localPosition.x;

        // Snap detection uses the last three sampled x positions: it moved on the frame before (p0
        // != p1) and has now stopped (p1 == p2) within 20 units of the nearest multiple of
        // itemWidth. With itemWidth 480, a resting x of -965 or -959 is nearest slot -2 (x -960),
        // so it snaps, and levelIndex becomes 2.
        int slot = Mathf.RoundToInt((float)p2 / itemWidth);
        if (p0 != p1 && p1 == p2 && Mathf.Abs(p2 - slot * itemWidth) <= 20) {
            // Scrolling right moves the panel to negative x, so the index is the negated slot.
            // This assumes the panel rests at x 0 for index 0, as Init sets it.
            levelIndex = -slot;
            // Saves the settled index for the current race mode, so Init can restore it next time.
            PayLogic.SetCurrentLevelIndex(RaceConfig.raceMode, levelIndex);
            // Returns the panels that a drag slid off screen to their resting positions.
            panCup.transform.localPosition = new Vector3(0f, 0f, 0f);
            panResult.transform.localPosition = new Vector3(0f, 0f, 0f);
            panInfo.transform.localPosition = new Vector3(0f, 0f, 0f);
            panPlayers.transform.localPosition = new Vector3(0f, 0f, 0f);
            UpdateLevelInfo();
        } else if (p0 != p1 || p1 != p2) {
            // Controls are hidden only when the panel moved on both of the last two frames and is
            // more than 20 units from any slot. A panel that moved once and stopped away from a
            // slot changes nothing.
            if (p0 != p1 && p1 != p2 && Mathf.Abs(p2 - slot * itemWidth) > 20) {
                btnContinue.GetComponent<UIButton>().enabled = false;
                btnContinue.GetComponent<UIButtonScale>().enabled = false;
                bgLight.enabled = false;
                btnMapSelPre.SetActive(false);
                btnSelPre.SetActive(false);
                btnMapSelNext.SetActive(false);
                btnSelNext.SetActive(false);
                // Slides the cup panel up by 300 and the other panels down by 300. UpdateLevelInfo
                // and the snap branch put them back at 0.
                panCup.transform.localPosition = new Vector3(0f, 300f, 0f);
                panResult.transform.localPosition = new Vector3(0f, -300f, 0f);
                panInfo.transform.localPosition = new Vector3(0f, -300f, 0f);
                panPlayers.transform.localPosition = new Vector3(0f, -300f, 0f);
            }
        }

        // reset the players
        float players_alpha = panPlayers.GetComponent<UIPanel>().alpha;
        UIPanel[] panels = panPlayers.GetComponentsInChildren<UIPanel>();
        foreach (UIPanel panelPlayer in panels) {
            if (!panelPlayer.name.Equals("PanPlayers")) {
                panelPlayer.alpha = players_alpha;
            }
        }

        // view scroll
        if (duration2ViewScroll > 0) {
            elapsed2ViewScroll += Time.deltaTime;
            if (elapsed2ViewScroll < duration2ViewScroll) {
                Vector3 t_newPos = new Vector3();
                t_newPos.x = Easing.Linear(elapsed2ViewScroll, sourceViewScrollPos.x, deltaViewScrollPos.x, duration2ViewScroll);
                t_newPos.y = Easing.Linear(elapsed2ViewScroll, sourceViewScrollPos.y, deltaViewScrollPos.y, duration2ViewScroll);
                t_newPos.z = Easing.Linear(elapsed2ViewScroll, sourceViewScrollPos.z, deltaViewScrollPos.z, duration2ViewScroll);
                viewScroll.transform.localPosition = t_newPos;
                Vector4 t_newClipRange = new Vector4();
                t_newClipRange.x = Easing.Linear(elapsed2ViewScroll, sourceViewScrollClipRange.x, deltaViewScrollClipRange.x, duration2ViewScroll);
                t_newClipRange.y = Easing.Linear(elapsed2ViewScroll, sourceViewScrollClipRange.y, deltaViewScrollClipRange.y, duration2ViewScroll);
                t_newClipRange.z = Easing.Linear(elapsed2ViewScroll, sourceViewScrollClipRange.z, deltaViewScrollClipRange.z, duration2ViewScroll);
                t_newClipRange.w = Easing.Linear(elapsed2ViewScroll, sourceViewScrollClipRange.w, deltaViewScrollClipRange.w, duration2ViewScroll);
                viewScroll.GetComponent<UIPanel>().clipRange = t_newClipRange;
            } else {
                // On the last frame, the exact end values are assigned, so the panel ends a whole
                // itemWidth from where it started. For example, SelMapNext from x -480 ends at
                // -960.
                elapsed2ViewScroll = 0f;
                duration2ViewScroll = 0f;
                viewScroll.transform.localPosition = sourceViewScrollPos + deltaViewScrollPos;
                viewScroll.GetComponent<UIPanel>().clipRange = sourceViewScrollClipRange + deltaViewScrollClipRange;
                mapGrid.GetComponent<UICenterOnChild>().enabled = true;
            }
        }
	}

    /// <summary>
    /// Refreshes every side panel for levelIndex and re-enables the continue controls that a drag
    /// disabled. It is called from Init and whenever the scroll settles on a slot.
    /// </summary>
    private void UpdateLevelInfo() {
        LevelInfo info = RaceConfig.GetLevelInfo(levelIndex, RaceConfig.raceMode);

        // pre level
        if (levelIndex <= 0) {
            btnMapSelPre.SetActive(false);
            btnSelPre.SetActive(false);
        } else {
            btnMapSelPre.SetActive(true);
            btnSelPre.SetActive(true);
        }

        // next level
        if (levelIndex >= levelShowList.Count - 1) {
            btnMapSelNext.SetActive(false);
            btnSelNext.SetActive(false);
        } else {
            btnMapSelNext.SetActive(true);
            btnSelNext.SetActive(true);
        }

        // continue button
        bool levelInfoLocked = info.Locked;
        btnContinue.GetComponent<UIButton>().enabled = true;
        btnContinue.GetComponent<UIButtonScale>().enabled = true;
        bgLight.enabled = true;
        // A locked level swaps both the button label and its click handler to the purchase flow.
        // BuyLevelCallback swaps them back after a successful purchase.
        if (levelInfoLocked) {
            btnContinue.GetComponentInChildren<UILabel>().text = "解锁";
            UIEventListener.Get(btnContinue).onClick = ShowDialog;
        } else {
            btnContinue.GetComponentInChildren<UILabel>().text = "继续";
            UIEventListener.Get(btnContinue).onClick = ShowNext;
        }

        // panCup
        panCup.SetActiveRecursively(true);
        panCup.transform.localPosition = new Vector3(0f, 0f, 0f);
        int cupCondition1 = info.ConditionGold;
        int cupCount = 0;
        // A cup with a condition of 0 or less is hidden. Reward2ResultArray entries 0, 1 and 2 are
        // the gold, silver and copper rewards.
        if (cupCondition1 > 0) {
            txtConditionGold.text = info.GetConditionShow(cupCondition1);
            txtCoinGold.text = info.Reward2ResultArray[0].ToString();
            cupCount++;
        } else {
            panCupGold.SetActiveRecursively(false);
        }
        int cupCondition2 = info.ConditionSilver;
        if (cupCondition2 > 0) {
            txtConditionSilver.text = info.GetConditionShow(cupCondition2);
            txtCoinSilver.text = info.Reward2ResultArray[1].ToString();
            cupCount++;
        } else {
            panCupSilver.SetActiveRecursively(false);
        }
        int cupCondition3 = info.ConditionCopper;
        if (cupCondition3 > 0) {
            txtConditionCopper.text = info.GetConditionShow(cupCondition3);
            txtCoinCopper.text = info.Reward2ResultArray[2].ToString();
            cupCount++;
        } else {
            panCupCopper.SetActiveRecursively(false);
        }
        // When fewer than three cups are shown, the cup panel shifts right to recentre them. With
        // 2 cups it shifts by 40, and with 1 cup by 80. With zero cups it stays at 0.
        if (cupCount > 0 && cupCount < 3) {
            panCup.transform.localPosition = new Vector3(80 / cupCount, 0f, 0f);
        }

        // panResult
        int levelRank = PlayerPrefs.GetInt(Constant.GetKeyLevelRank(info.Id), -1);
        string strLevelRank = "无";
        if (levelRank > 0) {
            strLevelRank = "第" + levelRank + "名";
        }
        txtRank.text = strLevelRank;
        float levelRecord = PlayerPrefs.GetFloat(Constant.GetKeyLevelRecord(info.Id), -1);
        string strLevelRecord = "--:--.--";
        if (levelRecord >= 0) {
            strLevelRecord = Utils.convertTime2String(levelRecord);
        }
        txtRecord.text = strLevelRecord;
        txtNewRecord.text = info.Reward2NewRecord.ToString();

        // panInfo
        txtMapName.text = info.MapNameFull;
        txtRule.text = info.Condition;
        bool isCarLimit = info.IsCarLimit;
        CarInfo carInfo = RaceConfig.CarDictionary[info.CarId];
        // The same car id is labelled as either a restriction or a recommendation, depending on
        // IsCarLimit.
        iconCar.spriteName = isCarLimit ? "ico_carRestrict" : "ico_carRecommend";
        txtCar.text = "车辆" + (isCarLimit ? "限制：" : "推荐：") + carInfo.NameCN + " " + carInfo.NameEN;

        // panPlayers
        UIPanel[] panels = panPlayers.GetComponentsInChildren<UIPanel>();
        foreach (UIPanel panelPlayer in panels) {
            if (!panelPlayer.name.Equals("PanPlayers")) {
                Destroy(panelPlayer.gameObject);
            }
        }
        List<RaceConfig.VehicleInfo> drivers = info.PlayerList;
        // Players fill two columns, even indexes at x -20 and odd ones at x 100, with each row 25
        // lower than the row above, starting at y -195. For example, i 3 goes to x 100, y -220.
        for (int i = 0; i < drivers.Count; i++) {
            RaceConfig.VehicleInfo driver = drivers[i];
            GameObject itemPlayer = (GameObject)Instantiate(itemPlayerPrefab);
            itemPlayer.transform.parent = panPlayers.transform;
            if (i % 2 == 0) {
                itemPlayer.transform.localPosition = new Vector3(-20f, -195 - 25 * (i / 2), 0f);
            } else {
                itemPlayer.transform.localPosition = new Vector3(100f, -195 - 25 * (i / 2), 0f);
            }
            itemPlayer.transform.localScale = new Vector3(1f, 1f, 1f);
            itemPlayer.GetComponent<EventListen2ItemPlayer>().ShowInfo(driver);
        }
        // The hero takes the next slot after all drivers. With 3 drivers, it goes to location 3: x
        // 100, y -220.
        GameObject itemPlayerHero = (GameObject)Instantiate(itemPlayerPrefab);
        itemPlayerHero.transform.parent = panPlayers.transform;
        int location = drivers.Count;
        if (location % 2 == 0) {
            itemPlayerHero.transform.localPosition = new Vector3(-20f, -195 - 25 * (location / 2), 0f);
        } else {
            itemPlayerHero.transform.localPosition = new Vector3(100f, -195 - 25 * (location / 2), 0f);
        }
        itemPlayerHero.transform.localScale = new Vector3(1f, 1f, 1f);
        itemPlayerHero.GetComponent<EventListen2ItemPlayer>().ShowHeroInfo();
    }

	/// <summary>
	/// Creates the personal view only if none tagged ViewPersonal exists. It is not parented to
	/// anything here.
	/// </summary>
	private void ShowPersonal(GameObject button) {
        GameObject dialogPersonal = GameObject.FindGameObjectWithTag("ViewPersonal");
        if (null == dialogPersonal) {
            dialogPersonal = (GameObject)Instantiate(viewPersonalPrefab);
        }
	}

    /// <summary>
    /// Opens at most one store dialog and places it under this object's child camera with an
    /// identity local transform.
    /// </summary>
    public void ShowStore(GameObject button) {
        GameObject dialogStore = GameObject.FindGameObjectWithTag("DialogStore");
        if (null == dialogStore) {
            dialogStore = (GameObject)Instantiate(dialogStorePrefab);
            dialogStore.transform.parent = GetComponentInChildren<Camera>().transform;
            dialogStore.transform.localPosition = new Vector3(0f, 0f, 0f);
            dialogStore.transform.localRotation = new Quaternion(0f, 0f, 0f, 1f);
            dialogStore.transform.localScale = new Vector3(1f, 1f, 1f);
        }
    }

    public void ShowNext(GameObject button) {
		// The button must still be enabled, since a drag disables UIButton while the panel is
		// moving.
		if (button.GetComponent<UIButton>().isEnabled) {
			button.GetComponent<UIPlaySound>().enabled = false;
            // Invoke finds LoadCarSelect by its name string, so renaming that method stops the
            // scene change without any compile error.
            Invoke("LoadCarSelect", 0.5f);
        }
    }

    /// <summary>
    /// Loads the car selection scene through the loading screen, passing the current scene name
    /// recorded in Start.
    /// </summary>
    public void LoadCarSelect() {
        if (!isEntrying) {
            isEntrying = true;
            Constant.CheckFirstClickCar();
            Constant.LoadLevelByLoading(sceneNameCurrent, "CarSelScene");
        }
    }

    /// <summary>
    /// Starts a 0.5 s tween one item to the left: position +itemWidth and clip x -itemWidth.
    /// levelIndex changes only when the snap detection sees the panel settle.
    /// </summary>
    public void SelMapPre(GameObject button) {
		if (viewScroll) {
			sourceViewScrollPos = viewScroll.transform.localPosition;
			sourceViewScrollClipRange = viewScroll.GetComponent<UIPanel>().clipRange;
            deltaViewScrollPos = new Vector3(itemWidth, 0f, 0f);
            deltaViewScrollClipRange = new Vector4(-itemWidth, 0f, 0f, 0f);
			duration2ViewScroll = 0.5f;
		}
    }

    /// <summary>
    /// Mirror of SelMapPre: position -itemWidth and clip x +itemWidth, which moves one item to the
    /// right.
    /// </summary>
    public void SelMapNext(GameObject button) {
        if (viewScroll) {
            sourceViewScrollPos = viewScroll.transform.localPosition;
            sourceViewScrollClipRange = viewScroll.GetComponent<UIPanel>().clipRange;
            deltaViewScrollPos = new Vector3(-itemWidth, 0f, 0f);
            deltaViewScrollClipRange = new Vector4(itemWidth, 0f, 0f, 0f);
            duration2ViewScroll = 0.5f;
        }
    }

	/// <summary>
	/// Loads the main scene directly, not through the loading screen.
	/// </summary>
	private void Back(GameObject button) {
		Application.LoadLevel("MainScene");
	}

    /// <summary>
    /// Purchase entry from the continue button while the current level is locked. Like ShowNext, it
    /// does nothing while the button is disabled.
    /// </summary>
    private void ShowDialog(GameObject button) {
        if (button.GetComponent<UIButton>().isEnabled) {
            ShowPayDialog();
        }
    }

    private static string TAG = "EventListen2Map";

    /// <summary>
    /// Looks up the level again from levelIndex, so the purchase applies to whichever level is
    /// centred at click time.
    /// </summary>
    public void ShowPayDialog() {
        LevelInfo info = RaceConfig.GetLevelInfo(levelIndex, RaceConfig.raceMode);
        Payment.Log(TAG, "ShowPayDialog: PayLogic.BuyLevel" + info.Id);
        PayLogic.BuyLevel(info, BuyLevelCallback);
    }

    /// <summary>
    /// A false state leaves everything unchanged. The code and data values are only logged.
    /// </summary>
    private void BuyLevelCallback(bool state, int code, int data) {
        Payment.Log(TAG, "BuyLevelCallback:" + state + "," + code + "," + data);
        if (!state) {
            return;
        }
        // refresh coin count
        int coinCount = PayConstant.CoinBank;
        // The coin label is refreshed only when the bank reports 0 or more.
        if (coinCount >= 0) {
            txtCoinCount.text = coinCount.ToString();
        }
        btnContinue.GetComponentInChildren<UILabel>().text = "继续";
        UIEventListener.Get(btnContinue).onClick = ShowNext;
        // change data
        LevelInfo info = RaceConfig.GetLevelInfo(levelIndex, RaceConfig.raceMode);
        // When LockLink is set, buying one level unlocks all levels in both modes and tells every
        // level item to unlock. Otherwise, only this level is unlocked, saved, and passed by id to
        // the items.
        if (info.LockLink) {
            BuyLevelUpdateConfig();
            GameObject[] items = GameObject.FindGameObjectsWithTag("ItemInstance");
            foreach (GameObject item in items) {
                item.GetComponent<EventListen2ItemInstance>().Unlock();
            }
        } else {
            info.Locked = false;
            PlayerPrefs.SetInt(Constant.GetKeyLevelLocked(info.Id), 1);
            GameObject[] items = GameObject.FindGameObjectsWithTag("ItemInstance");
            foreach (GameObject item in items) {
                item.GetComponent<EventListen2ItemInstance>().Unlock(info.Id);
            }
        }
    }

    /// <summary>
    /// Marks every career and quick level unlocked in memory and writes 1 under each level's locked
    /// key in PlayerPrefs.
    /// </summary>
    public static void BuyLevelUpdateConfig() {
        foreach (string levelId in RaceConfig.LevelDictory2Career.Keys) {
            RaceConfig.LevelDictory2Career[levelId].Locked = false;
            PlayerPrefs.SetInt(Constant.GetKeyLevelLocked(levelId), 1);
        }
        foreach (string levelId in RaceConfig.LevelDictory2Quick.Keys) {
            RaceConfig.LevelDictory2Quick[levelId].Locked = false;
            PlayerPrefs.SetInt(Constant.GetKeyLevelLocked(levelId), 1);
        }
    }
}

/// <summary>
/// Holds one level's configuration and derives display strings from it: full map name, mode name,
/// condition text and road image.
/// </summary>
public class LevelInfo {
    private string id;
    private string seq;
    private string belong;
    private string nameLevel;
    private string mapName, mapId, mapImg, roadImg;
    private int difficulty, playModeIndex;
    private string playModeName;
    private int conditionGold, conditionSilver, conditionCopper, conditionPass;
    private string condition;
    private bool isDirectionPositive;
    private int round;
    private bool isCarLimit;
    private string carId;
    /// <summary>
    /// Six placement rewards. The constructor fills the first three from its own arguments and
    /// copies the general reward into the last three.
    /// </summary>
    private int[] reward2ResultArray = new int[6];
    private int reward2NewRecord;
    private int playerCount;
    private int wagerCoin;
    private Color bgColor;
    private bool locked;
    private bool lockLink;
    private int moneyCoin, moneyRMB;
    private int positionHero;
    private List<RaceConfig.VehicleInfo> playerList;

    /// <summary>
    /// Leaves the reward array at zeros, PlayerList null and BgColor at its default value.
    /// </summary>
    public LevelInfo() {

    }

    /// <summary>
    /// Seq, RoadImg, PlayModeName and ConditionPass are not given here, because their getters
    /// compute their values or keep separate storage.
    /// </summary>
    public LevelInfo(string idNew,
                     string belongNew,
                     string nameLevelNew,
                     string mapNameNew,
                     string mapIdNew,
                     string mapImgNew,
                     int difficultyNew,
                     int playModeIndexNew,
                     int conditionGoldNew,
                     int conditionSilverNew,
                     int conditionCopperNew,
                     bool isDirectionPositiveNew,
                     int roundNew,
                     bool isCarLimitNew,
                     string carIdNew,
                     int coin2FirstNew,
                     int coin2SecondNew,
                     int coin2ThirdNew,
                     int coin2GeneralNew,
                     int reward2NewRecordNew,
                     int playerCountNew,
                     bool lockedNew,
                     bool lockLinkNew,
                     int moneyCoinNew,
                     int moneyRMBNew,
                     int positionHeroNew,
                     List<RaceConfig.VehicleInfo> playerListNew,
                     int wagerCoinNew,
                     string bgColorNew) {
        this.id = idNew;
        this.belong = belongNew;
        this.nameLevel = nameLevelNew;
        this.mapName = mapNameNew;
        this.mapId = mapIdNew;
        this.mapImg = mapImgNew;
        this.difficulty = difficultyNew;
        this.playModeIndex = playModeIndexNew;
        this.conditionGold = conditionGoldNew;
        this.conditionSilver = conditionSilverNew;
        this.conditionCopper = conditionCopperNew;
        this.isDirectionPositive = isDirectionPositiveNew;
        this.round = roundNew;
        this.isCarLimit = isCarLimitNew;
        this.carId = carIdNew;
        this.reward2ResultArray[0] = coin2FirstNew;
        this.reward2ResultArray[1] = coin2SecondNew;
        this.reward2ResultArray[2] = coin2ThirdNew;
        this.reward2ResultArray[3] = coin2GeneralNew;
        this.reward2ResultArray[4] = coin2GeneralNew;
        this.reward2ResultArray[5] = coin2GeneralNew;
        this.reward2NewRecord = reward2NewRecordNew;
        this.playerCount = playerCountNew;
        this.locked = lockedNew;
        this.lockLink = lockLinkNew;
        this.moneyCoin = moneyCoinNew;
        this.moneyRMB = moneyRMBNew;
        this.positionHero = positionHeroNew;
        this.playerList = playerListNew;
        this.wagerCoin = wagerCoinNew;
        // bgColorNew is expected to look like "R_G_B" with 0–255 parts. For example, "255_128_0"
        // gives about (1, 0.502, 0).
        string[] bgColor_str = bgColorNew.Split("_"[0]);
        this.bgColor = new Color((float)double.Parse(bgColor_str[0]) / 255, (float)double.Parse(bgColor_str[1]) / 255, (float)double.Parse(bgColor_str[2]) / 255);
    }

    public string Id {
        get { return id; }
        set { id = value; }
    }

    public string Seq {
        get { return seq; }
        set { seq = value; }
    }

    public string Belong {
        get { return belong; }
        set { belong = value; }
    }

    public string NameLevel {
        get { return nameLevel; }
        set { nameLevel = value; }
    }

    public string MapName {
        get { return mapName; }
        set { mapName = value; }
    }

    /// <summary>
    /// Appends the direction and the lap count, taken from IsDirectionPositive and Round, to the
    /// map name.
    /// </summary>
    public string MapNameFull {
        get { return MapName + (IsDirectionPositive ? "（正向、" : "（反向、") + Round + "圈）"; }
    }

    public string MapId {
        get { return mapId; }
        set { mapId = value; }
    }

    public string MapImg {
        get { return mapImg; }
        set { mapImg = value; }
    }

    /// <summary>
    /// The getter depends only on MapId. S01 to S05 each map to a line image, and any other id
    /// returns an empty string.
    /// </summary>
    public string RoadImg {
        get {
            if (MapId.Equals("S01")) {
                return "img_mapLine_3";
            } else if (MapId.Equals("S02")) {
                return "img_mapLine_1";
            } else if (MapId.Equals("S03")) {
                return "img_mapLine_2";
            } else if (MapId.Equals("S04")) {
                return "img_mapLine_4";
            } else if (MapId.Equals("S05")) {
                return "img_mapLine_5";
            }
            return string.Empty;
        }
        set { roadImg = value; }
    }

    public int Difficulty {
        get { return difficulty; }
        set { difficulty = value; }
    }

    public int Round {
        get { return round; }
        set { round = value; }
    }

    public bool IsCarLimit {
        get { return isCarLimit; }
        set { isCarLimit = value; }
    }

    public string CarId {
        get { return carId; }
        set { carId = value; }
    }

    public int PlayModeIndex {
        get { return playModeIndex; }
        set { playModeIndex = value; }
    }

    /// <summary>
    /// Derived from PlayModeIndex 1 to 5. Any other index gives an empty string.
    /// </summary>
    public string PlayModeName {
        get {
            switch (PlayModeIndex) {
                case 1: return "排位赛";
                case 2: return "计时赛";
                case 3: return "淘汰赛";
                case 4: return "漂移赛";
                case 5: return "杀戮赛";
                default: return string.Empty;
            }
        }
        set { playModeName = value; }
    }

    public int ConditionGold {
        get { return conditionGold; }
        set { conditionGold = value; }
    }

    public int ConditionSilver {
        get { return conditionSilver; }
        set { conditionSilver = value; }
    }

    public int ConditionCopper {
        get { return conditionCopper; }
        set { conditionCopper = value; }
    }

    /// <summary>
    /// Returns the loosest cup condition that is set, checking copper, then silver, then gold. For
    /// example, gold 1, silver 0 and copper 3 gives 3, and no positive condition gives 0.
    /// </summary>
    public int ConditionPass {
        get {
            if (ConditionCopper > 0) return ConditionCopper;
            if (ConditionSilver > 0) return ConditionSilver;
            if (ConditionGold > 0) return ConditionGold;
            return 0;
        }
        set { conditionPass = value; }
    }

    /// <summary>
    /// Mode 1 formats the value as a rank, mode 2 as a time, and other modes give an empty string.
    /// In mode 1, a condition of 2 shows as the 2nd place.
    /// </summary>
    public string GetConditionShow(int condition) {
        switch (PlayModeIndex) {
            case 1:
                return "第" + condition + "名";
            case 2:
                return Utils.convertTime2String(condition);
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Uses the same copper, silver, gold fallback as ConditionPass. If none of them is positive,
    /// the gold value is used as it is.
    /// </summary>
    public string Condition {
        get {
            string modleName = PlayModeName;
            int value = this.ConditionCopper;
            if (value <= 0) {
                value = this.ConditionSilver;
                if (value <= 0) {
                    value = this.ConditionGold;
                }
            }
            switch (PlayModeIndex) {
                case 1:
                    return modleName + "（前" + value + "名）";
                case 2:
                    return modleName + "（" + Utils.convertTime2String(value) + "内到达）";
                default:
                    return modleName;
            }
        }
    }

    public bool IsDirectionPositive {
        get { return isDirectionPositive; }
        set { isDirectionPositive = value; }
    }

    public bool Locked {
        get { return locked; }
        set { locked = value; }
    }

    /// <summary>
    /// When true, a purchase of this level unlocks every level through BuyLevelUpdateConfig.
    /// </summary>
    public bool LockLink {
        get { return lockLink; }
        set { lockLink = value; }
    }

    public int MoneyCoin {
        get { return moneyCoin; }
        set { moneyCoin = value; }
    }

    public int MoneyRMB {
        get { return moneyRMB; }
        set { moneyRMB = value; }
    }

    /// <summary>
    /// Returns the array itself, so an element written by a caller changes this level's rewards.
    /// </summary>
    public int[] Reward2ResultArray {
        get { return reward2ResultArray; }
        set { reward2ResultArray = value; }
    }

    public int Reward2NewRecord {
        get { return reward2NewRecord; }
        set { reward2NewRecord = value; }
    }

    public int PlayerCount {
        get { return playerCount; }
        set { playerCount = value; }
    }

    public int WagerCoin {
        get { return wagerCoin; }
        set { wagerCoin = value; }
    }

    public Color BgColor {
        get { return bgColor; }
        set { bgColor = value; }
    }

    public List<RaceConfig.VehicleInfo> PlayerList {
        get { return playerList; }
        set { playerList = value; }
    }

    public int PositionHero {
        get { return positionHero; }
        set { positionHero = value; }
    }
}
