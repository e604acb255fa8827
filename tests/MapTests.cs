/*
 * Drives the level select screen end to end through the engine host. Each test stores prefs and
 * pay state, then opens the map scene, whose Build step wires every widget and prefab onto an
 * inactive root. It then runs frames and reads back labels, sprites, positions and scene loads.
 * The loads counter counts entries into the loading scene, which is how the continue and unlock
 * flows are observed. Level index, coin bank and race mode are shared statics the screen reads on
 * open, so each test sets them before calling Open.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MapTests : GameTest
{
	/// <summary>
	/// Incremented by the LoadingScene callback, so it counts loads of that scene across every Open
	/// in one test.
	/// </summary>
	int loads;

	/// <summary>
	/// Adds a UISprite to a fresh object that Ui.Button names and parents.
	/// </summary>
	static UISprite Sprite(string name, Transform parent)
	{
		return Ui.Button(name, parent).AddComponent<UISprite>();
	}

	// The level select scene and its prefabs as the host loads them, then Init run over frames.
	EventListen2Map Open(bool musicPlaying = false)
	{
		// Alert and pay prefabs must exist before the scene opens, since the unlock flows show
		// alerts and create the pay object.
		Ui.AlertPrefab();
		Ui.ObjPayPrefab();
		EngineHost.AddScene("MainScene", () => { });
		EngineHost.AddScene("LoadingScene", () => loads++);
		// The scene callback runs Build each time MapScene loads, so every Open gets a newly built
		// screen.
		EngineHost.AddScene("MapScene", () => Build(musicPlaying));
		Application.LoadLevel("MapScene");
		// A tenth of a second of frames lets Init finish the work it spreads over frames before
		// the tests read state.
		EngineHost.Run(0.1f);
		return GameObject.FindGameObjectWithTag("UIRoot").GetComponent<EventListen2Map>();
	}

	static void Build(bool musicPlaying)
	{
		AudioSource sound = new GameObject("SoundBackground").AddComponent<AudioSource>();
		sound.tag = "SoundBackground";
		// Music starts only when asked, so a test can check that a zero music switch stops a track
		// that is already playing.
		if (musicPlaying) sound.Play();
		GameObject root = Ui.Root();
		Transform t = root.GetComponentInChildren<Camera>().transform;
		// The root stays inactive while fields are assigned; AddComponent on an inactive object
		// defers Awake and OnEnable until SetActive(true) at the end, so the screen never starts
		// with unset references.
		root.SetActive(false);
		EventListen2Map m = root.AddComponent<EventListen2Map>();
		m.btnPersonal = Ui.Button("BtnPersonal", t);
		m.btnCharge = Ui.Button("BtnCharge", t);
		m.btnBack = Ui.Button("BtnBack", t);
		m.btnContinue = Ui.Button("BtnContinue", t);
		// Continue gets button, scale and sound components plus a child label, because the tests
		// read its enabled state and its caption.
		m.btnContinue.AddComponent<UIButton>();
		m.btnContinue.AddComponent<UIButtonScale>();
		m.btnContinue.AddComponent<UIPlaySound>();
		Ui.Label("Label", m.btnContinue.transform);
		m.btnMapSelPre = Ui.Button("BtnMapSelPre", t);
		m.btnMapSelNext = Ui.Button("BtnMapSelNext", t);
		m.btnSelPre = Ui.Button("BtnSelPre", t);
		m.btnSelNext = Ui.Button("BtnSelNext", t);
		m.picIconName = Sprite("PicIconName", t);
		m.txtHeroName = Ui.Label("TxtHeroName", t);
		m.txtInstanceCount = Ui.Label("TxtInstanceCount", t);
		m.txtCoinCount = Ui.Label("TxtCoinCount", t);
		Transform cup = (m.panCup = Ui.Button("PanCup", t)).transform;
		Transform gold = (m.panCupGold = Ui.Button("Gold", cup)).transform;
		Transform silver = (m.panCupSilver = Ui.Button("Silver", cup)).transform;
		Transform copper = (m.panCupCopper = Ui.Button("Copper", cup)).transform;
		m.txtConditionGold = Ui.Label("Condition", gold);
		m.txtCoinGold = Ui.Label("Coin", gold);
		m.txtConditionSilver = Ui.Label("Condition", silver);
		m.txtCoinSilver = Ui.Label("Coin", silver);
		m.txtConditionCopper = Ui.Label("Condition", copper);
		m.txtCoinCopper = Ui.Label("Coin", copper);
		m.imgLoading = Ui.Button("ImgLoading", t);
		m.viewScroll = Ui.Button("ViewScroll", t);
		// The 480 by 320 clip range makes one card exactly one view wide, so the scroll positions
		// and clip offsets checked below are multiples of 480.
		m.viewScroll.AddComponent<UIPanel>().clipRange = new Vector4(0f, 0f, 480f, 320f);
		m.mapGrid = Ui.Button("MapGrid", m.viewScroll.transform);
		// UICenterOnChild snaps the grid to the nearest card once a drag stops.
		m.mapGrid.AddComponent<UICenterOnChild>();
		Transform result = (m.panResult = Ui.Button("PanResult", t)).transform;
		m.txtRank = Ui.Label("Rank", result);
		m.txtRecord = Ui.Label("Record", result);
		m.txtNewRecord = Ui.Label("NewRecord", result);
		Transform info = (m.panInfo = Ui.Button("PanInfo", t)).transform;
		m.txtMapName = Ui.Label("MapName", info);
		m.txtRule = Ui.Label("Rule", info);
		m.txtCar = Ui.Label("Car", info);
		m.iconCar = Sprite("IconCar", info);
		m.panPlayers = Ui.Button("PanPlayers", t);
		m.panPlayers.AddComponent<UIPanel>();
		m.bgLight = Ui.Button("BgLight", t).AddComponent<TweenAlpha>();

		// Prefabs are tagged so tests can count their instances with FindGameObjectsWithTag.
		m.ItemInstancePrefab = EngineHost.Prefab("Prefabs/UI/ItemInstance");
		m.ItemInstancePrefab.tag = "ItemInstance";
		EventListen2ItemInstance c = m.ItemInstancePrefab.AddComponent<EventListen2ItemInstance>();
		c.txtName = Ui.Label("TxtName", c.transform);
		c.imgMap = Sprite("ImgMap", c.transform);
		c.imgLock = Ui.Button("ImgLock", c.transform);
		m.itemPlayerPrefab = EngineHost.Prefab("Prefabs/UI/ItemPlayer");
		m.itemPlayerPrefab.AddComponent<UIPanel>();
		EventListen2ItemPlayer p = m.itemPlayerPrefab.AddComponent<EventListen2ItemPlayer>();
		p.background = Sprite("Bg", p.transform);
		p.iconHead = Sprite("IconHead", p.transform);
		p.txtName = Ui.Label("TxtName", p.transform);
		m.dialogStorePrefab = EngineHost.Prefab("Prefabs/UI/DialogStore");
		m.dialogStorePrefab.tag = "DialogStore";
		m.viewPersonalPrefab = EngineHost.Prefab("Prefabs/UI/ViewPersonal");
		m.viewPersonalPrefab.tag = "ViewPersonal";
		m.viewPersonalPrefab.AddComponent<EventListen2ViewPersonal>().btnBack = Ui.Button("BtnBack", m.viewPersonalPrefab.transform);
		// Activating here runs the deferred start-up of every component added above.
		root.SetActive(true);
	}

	/// <summary>
	/// Only instances placed under mapGrid count as cards.
	/// </summary>
	static List<EventListen2ItemInstance> Cards(EventListen2Map m)
	{
		return new List<EventListen2ItemInstance>(m.mapGrid.GetComponentsInChildren<EventListen2ItemInstance>());
	}

	static EventListen2ItemPlayer[] Players(EventListen2Map m)
	{
		return m.panPlayers.GetComponentsInChildren<EventListen2ItemPlayer>();
	}

	static string Caption(EventListen2Map m)
	{
		return m.btnContinue.GetComponentInChildren<UILabel>().text;
	}

	static bool Music()
	{
		// The background track is found by tag, and its playing state is read through the legacy
		// audio property.
		return GameObject.FindGameObjectWithTag("SoundBackground").audio.isPlaying;
	}

	/// <summary>
	/// A frame is stepped after the key press so the screen's update sees Escape.
	/// </summary>
	static void Escape()
	{
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Step();
	}

	/// <summary>
	/// Reads the stored index for the current race mode, which the screen rewrites as the view
	/// settles.
	/// </summary>
	static int Index()
	{
		return PayLogic.GetCurrentLevelIndex(RaceConfig.raceMode);
	}

	[Fact]
	public void OpeningShowsHeroCardsAndScrollsToStoredLevel()
	{
		PlayerPrefs.SetString("hero_name", "Ace");
		PlayerPrefs.SetString("hero_icon", "head_u_03");
		PlayerPrefs.SetInt("pass_level_count", 2);
		PayConstant.CoinBank = 1234;
		// Index 9 is past the last of four career cards, so the screen clamps it to 3 and scrolls
		// there: x is -480 × 3 = -1440, and the clip range moves +1440 to keep that card in view.
		PayLogic.SetCurrentLevelIndex("career", 9);
		GameSettings.MusicSwitch = 1;
		EventListen2Map m = Open();
		Assert.Equal("Ace", m.txtHeroName.text);
		Assert.Equal("head_u_03", m.picIconName.spriteName);
		// With two passed levels the counter reads "2 / 4", and cards 2 and 3 keep their lock
		// icons.
		Assert.Equal("2 / 4", m.txtInstanceCount.text);
		Assert.Equal("1234", m.txtCoinCount.text);
		List<EventListen2ItemInstance> cards = Cards(m);
		Assert.Equal(4, cards.Count);
		for (int i = 0; i < 4; i++)
		{
			Assert.Same(m.mapGrid.transform, cards[i].transform.parent);
			// Cards lie 480 apart at y -10, so card 2 sits at x 960.
			Assert.Equal(new Vector3(480f * i, -10f, 0f), cards[i].transform.localPosition);
			Assert.Equal(RaceConfig.GetLevelInfo(i, "career").NameLevel, cards[i].txtName.text);
			Assert.Equal("img_map_" + (i + 1), cards[i].imgMap.spriteName);
			Assert.Equal(i >= 2, cards[i].imgLock.activeSelf);
		}
		// A destroyed Unity object compares false, so this checks that the loading image is gone
		// once Init ends.
		Assert.False(m.imgLoading);
		Assert.Equal(-1440f, m.viewScroll.transform.localPosition.x);
		Assert.Equal(1440f, m.viewScroll.GetComponent<UIPanel>().clipRange.x);
		Assert.Equal(3, Index());
		Assert.True(Music());

		// With the name and icon keys gone, the screen falls back to the default hero name and
		// icon.
		PlayerPrefs.DeleteKey("hero_name");
		PlayerPrefs.DeleteKey("hero_icon");
		RaceConfig.raceMode = "quick";
		// A negative stored index clamps to 0, which leaves the view unscrolled.
		PayLogic.SetCurrentLevelIndex("quick", -3);
		// A zero music switch stops the background track even though Build started it.
		GameSettings.MusicSwitch = 0;
		m = Open(true);
		Assert.Equal("Hero", m.txtHeroName.text);
		Assert.Equal("head_u_01", m.picIconName.spriteName);
		Assert.Equal(new[] { "快速赛", "计时快速赛" }, Cards(m).ConvertAll(c => c.txtName.text));
		Assert.Equal(0f, m.viewScroll.transform.localPosition.x);
		Assert.False(Music());
	}

	[Fact]
	public void LevelInfoShowsArrowsCupsResultRuleCarAndPlayers()
	{
		PlayerPrefs.SetString("hero_name", "Ace");
		EventListen2Map m = Open();
		// On the first card the back arrows are hidden and the forward arrows shown; on the last
		// card this is reversed.
		Assert.False(m.btnMapSelPre.activeSelf || m.btnSelPre.activeSelf);
		Assert.True(m.btnMapSelNext.activeSelf && m.btnSelNext.activeSelf);
		// Ranking levels state each cup as a finishing place, with coin rewards of 3000, 2000 and
		// 1000.
		Assert.Equal(new[] { "第1名", "第2名", "第3名" }, new[] { m.txtConditionGold.text, m.txtConditionSilver.text, m.txtConditionCopper.text });
		Assert.Equal(new[] { "3000", "2000", "1000" }, new[] { m.txtCoinGold.text, m.txtCoinSilver.text, m.txtCoinCopper.text });
		Assert.Equal(Vector3.zero, m.panCup.transform.localPosition);
		Assert.Equal("无", m.txtRank.text);
		Assert.Equal("--:--.--", m.txtRecord.text);
		Assert.Equal("海滨公路（正向、2圈）", m.txtMapName.text);
		Assert.Equal("排位赛（前3名）", m.txtRule.text);
		Assert.Equal("ico_carRecommend", m.iconCar.spriteName);
		Assert.Equal("车辆推荐：高尔夫 GOLF", m.txtCar.text);
		EventListen2ItemPlayer[] players = Players(m);
		// AI drivers come first and the hero last, under the stored hero name.
		Assert.Equal(new[] { "阿飞", "小雷", "Ace" }, System.Array.ConvertAll(players, p => p.txtName.text));
		Assert.Equal(new Vector3(100f, -195f, 0f), players[1].transform.localPosition);
		Assert.Equal(new Vector3(-20f, -220f, 0f), players[2].transform.localPosition);

		// Rank and record prefs are keyed by level id, so these values show on C02 at index 1.
		PlayerPrefs.SetInt("C02_RANK", 2);
		PlayerPrefs.SetFloat("C02_RECORD", 75.5f);
		PayLogic.SetCurrentLevelIndex("career", 1);
		m = Open();
		// A timed level states its cups as times; the record of 75.5 s is formatted as 01:15.50.
		Assert.Equal(new[] { "01:20.00", "01:40.00" }, new[] { m.txtConditionGold.text, m.txtConditionCopper.text });
		Assert.False(m.panCupSilver.activeSelf);
		// Each hidden cup shifts the cup panel right by 40: one hidden cup gives x 40, and two
		// give 80 further down.
		Assert.Equal(new Vector3(40f, 0f, 0f), m.panCup.transform.localPosition);
		Assert.Equal("第2名", m.txtRank.text);
		Assert.Equal("01:15.50", m.txtRecord.text);
		Assert.Equal("计时赛（01:40.00内到达）", m.txtRule.text);
		// Only the hero's row is placed for this level.
		Assert.Equal("Ace", Assert.Single(Players(m)).txtName.text);

		PayLogic.SetCurrentLevelIndex("career", 3);
		m = Open();
		Assert.True(m.btnMapSelPre.activeSelf && m.btnSelPre.activeSelf);
		Assert.False(m.btnMapSelNext.activeSelf || m.btnSelNext.activeSelf);
		Assert.Equal("沙漠公路（反向、3圈）", m.txtMapName.text);
		PayLogic.SetCurrentLevelIndex("career", 2);
		m = Open();
		Assert.Equal(new Vector3(80f, 0f, 0f), m.panCup.transform.localPosition);
		Assert.False(m.panCupSilver.activeSelf || m.panCupCopper.activeSelf);
		Assert.Equal("ico_carRestrict", m.iconCar.spriteName);
		Assert.Equal("车辆限制：奥迪R8 R8", m.txtCar.text);
		players = Players(m);
		Assert.Equal(4, players.Length);
		Assert.Equal(new Vector3(100f, -220f, 0f), players[3].transform.localPosition);

		LevelInfo c01 = RaceConfig.GetLevelInfo(0, "career");
		c01.ConditionGold = c01.ConditionSilver = c01.ConditionCopper = 0;	// no cups
		PayLogic.SetCurrentLevelIndex("career", 0);
		m = Open();
		Assert.False(m.panCupGold.activeSelf || m.panCupSilver.activeSelf || m.panCupCopper.activeSelf);
		// With all three cups hidden the panel goes back to x 0 rather than 3 × 40, so the shift
		// applies only while some cup is shown.
		Assert.Equal(Vector3.zero, m.panCup.transform.localPosition);
		Assert.Equal(c01.MapNameFull, m.txtMapName.text);
	}

	[Fact]
	public void ScrollingMovesOneCardParksInfoAndShowsItAtRest()
	{
		EventListen2Map m = Open();
		// btnSelNext starts a one-card scroll; a tenth of a second in, the view is between -50 and
		// -100 on its way to -480.
		Ui.Click(m.btnSelNext);
		EngineHost.Run(0.1f);
		Assert.InRange(m.viewScroll.transform.localPosition.x, -100f, -50f);
		// While the view moves, continue and the light are disabled, every arrow is hidden and the
		// cup panel is parked at y 300.
		Assert.False(m.btnContinue.GetComponent<UIButton>().isEnabled || m.bgLight.enabled);
		Assert.False(m.btnMapSelPre.activeSelf || m.btnMapSelNext.activeSelf || m.btnSelPre.activeSelf || m.btnSelNext.activeSelf);
		Assert.Equal(new Vector3(0f, 300f, 0f), m.panCup.transform.localPosition);
		EngineHost.Run(0.5f);
		// At rest the view is exactly one card along with a matching clip offset, and the stored
		// index becomes 1.
		Assert.Equal(-480f, m.viewScroll.transform.localPosition.x);
		Assert.Equal(new Vector4(480f, 0f, 480f, 320f), m.viewScroll.GetComponent<UIPanel>().clipRange);
		Assert.Equal(1, Index());
		Assert.True(m.btnContinue.GetComponent<UIButton>().isEnabled && m.bgLight.enabled);
		Assert.True(m.btnMapSelPre.activeSelf && m.btnMapSelNext.activeSelf);
		Assert.Equal(new Vector3(40f, 0f, 0f), m.panCup.transform.localPosition);
		Assert.Equal("城市环线（反向、1圈）", m.txtMapName.text);

		// btnMapSelPre moves back one card in the same way.
		Ui.Click(m.btnMapSelPre);
		EngineHost.Run(0.6f);
		Assert.Equal(0f, m.viewScroll.transform.localPosition.x);
		Assert.Equal(0, Index());
		Assert.Equal("海滨公路（正向、2圈）", m.txtMapName.text);

		// A drag whose spring comes to rest just short of card 2
		m.viewScroll.transform.localPosition = new Vector3(-700f, 0f, 0f);
		// One frame at -700 lets the screen see movement before the jump to -959.6.
		EngineHost.Step();
		m.viewScroll.transform.localPosition = new Vector3(-959.6f, 0f, 0f);
		EngineHost.Run(0.1f);
		// -959.6 / 480 is about 1.999, so the nearest card, and the stored index, is 2.
		Assert.Equal(2, Index());
		Assert.Equal(new Vector3(80f, 0f, 0f), m.panCup.transform.localPosition);
		Assert.Equal(RaceConfig.GetLevelInfo(2, "career").MapNameFull, m.txtMapName.text);
	}

	[Fact]
	public void ContinueLoadsCarSelectOnceAndNotWhileScrolling()
	{
		EventListen2Map m = Open();
		Ui.Click(m.btnSelNext);
		EngineHost.Run(0.1f);
		// Clicking continue mid-scroll does nothing, even after a full second.
		Ui.Click(m.btnContinue);
		EngineHost.Run(1f);
		Assert.Equal(0, loads);
		// Two clicks at rest start one load, which comes between 0.4 and 0.6 seconds later.
		Ui.Click(m.btnContinue);
		Ui.Click(m.btnContinue);
		EngineHost.Run(0.4f);
		Assert.Equal(0, loads);
		EngineHost.Run(0.2f);
		Assert.Equal(1, loads);
		Assert.Equal("LoadingScene", Application.loadedLevelName);
		Assert.Equal("CarSelScene", Constant.SceneName2Load);
		// The loading scene is sent on to car select and keeps the map scene as the last scene.
		Assert.Equal("MapScene", Constant.SceneNameLast);
	}

	[Fact]
	public void UnlockByCoinsOpensOnlyThatLevel()
	{
		// 25000 coins cover the C03 unlock and leave 5000, so its price is 20000.
		PayConstant.CoinBank = 25000;
		PayLogic.SetCurrentLevelIndex("career", 2);
		EventListen2Map m = Open();
		Assert.Equal("解锁", Caption(m));
		// On a locked level continue buys it at once, and the caption switches from the unlock
		// text to the continue text.
		Ui.Click(m.btnContinue);
		Assert.Equal("继续", Caption(m));
		Assert.Equal("5000", m.txtCoinCount.text);
		Assert.False(RaceConfig.LevelDictory2Career["C03"].Locked);
		// The unlock is stored as 1 under the level's LOCKED key, and only card 3 keeps its lock
		// icon.
		Assert.Equal(1, PlayerPrefs.GetInt("C03_LOCKED"));
		Assert.Equal(new[] { false, false, false, true }, Cards(m).ConvertAll(c => c.imgLock.activeSelf));
		// Once the level is unlocked, continue loads car select as usual.
		Ui.Click(m.btnContinue);
		EngineHost.Run(0.6f);
		Assert.Equal(1, loads);
	}

	[Fact]
	public void UnlockByRmbOpensEveryLevelOnlyWhenPaid()
	{
		// On C04 continue places one Pay_Oder order; while unpaid, nothing unlocks and C03 keeps
		// its lock too.
		PayLogic.SetCurrentLevelIndex("career", 3);
		EventListen2Map m = Open();
		Ui.Click(m.btnContinue);
		EngineHost.Run(0.1f);
		Assert.Single(EngineHost.CallsOf("Pay_Oder"));
		Assert.Equal("解锁", Caption(m));
		Assert.True(RaceConfig.LevelDictory2Career["C04"].Locked);
		Assert.Equal(new[] { false, false, true, true }, Cards(m).ConvertAll(c => c.imgLock.activeSelf));

		// With paying on, one successful order unlocks every career and quick level and stores
		// each LOCKED key.
		EngineHost.SetPaying(true);
		Ui.Click(m.btnContinue);
		EngineHost.Run(0.1f);
		Assert.Equal("继续", Caption(m));
		Assert.True(Cards(m).TrueForAll(c => !c.imgLock.activeSelf));
		foreach (LevelInfo info in RaceConfig.LevelDictory2Career.Values) Assert.False(info.Locked);
		foreach (LevelInfo info in RaceConfig.LevelDictory2Quick.Values) Assert.False(info.Locked);
		Assert.Equal(1, PlayerPrefs.GetInt("Q02_LOCKED"));
		Assert.Equal(1, PlayerPrefs.GetInt("C03_LOCKED"));
	}

	[Fact]
	public void StorePersonalOpenOnceAndEscapeClosesInOrder()
	{
		PayLogic.SetCurrentLevelIndex("career", 2);
		EventListen2Map m = Open();
		// Repeated clicks open a single store and a single personal view, and the store is
		// parented to the UI camera.
		Ui.Click(m.btnCharge);
		Ui.Click(m.btnCharge);
		Ui.Click(m.btnPersonal);
		Ui.Click(m.btnPersonal);
		GameObject store = Assert.Single(GameObject.FindGameObjectsWithTag("DialogStore"));
		Assert.Same(m.GetComponentInChildren<Camera>().transform, store.transform.parent);
		Assert.Single(GameObject.FindGameObjectsWithTag("ViewPersonal"));
		// Continue on the locked C03 raises an alert above both views.
		Ui.Click(m.btnContinue);
		Assert.NotNull(Ui.Alert());

		// Escape closes the topmost layer first: the alert, then the store, then the personal
		// view, and only then leaves for MainScene.
		Escape();
		Assert.Null(Ui.Alert());
		Assert.True(store);
		EngineHost.SetPaying(true);
		Ui.Click(m.btnContinue);
		// Confirming with paying on completes the purchase, so the level unlocks and the bank
		// reads 0.
		Ui.Click(Ui.Alert().btnConfirm);
		EngineHost.Run(0.1f);
		Assert.Equal("继续", Caption(m));
		Assert.Equal("0", m.txtCoinCount.text);
		Escape();
		// False here means the store object was destroyed.
		Assert.False(store);
		Assert.NotNull(GameObject.FindGameObjectWithTag("ViewPersonal"));
		Escape();
		Assert.Null(GameObject.FindGameObjectWithTag("ViewPersonal"));
		Assert.Equal("MapScene", Application.loadedLevelName);
		Escape();
		Assert.Equal("MainScene", Application.loadedLevelName);

		// The back button leaves for MainScene just as the final Escape does.
		Ui.Click(Open().btnBack);
		Assert.Equal("MainScene", Application.loadedLevelName);
	}
}
