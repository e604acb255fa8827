using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MapTests : GameTest
{
	int loads;

	static UISprite Sprite(string name, Transform parent)
	{
		return Ui.Button(name, parent).AddComponent<UISprite>();
	}

	static GameObject Panel(string name, Transform parent, params string[] labels)
	{
		GameObject go = Ui.Button(name, parent);
		foreach (string l in labels) Ui.Label(l, go.transform);
		return go;
	}

	static UILabel L(GameObject panel, string name)
	{
		foreach (UILabel l in panel.GetComponentsInChildren<UILabel>()) if (l.name == name) return l;
		return null;
	}

	// The level select scene and its prefabs as the host loads them, then Init run over frames.
	EventListen2Map Open(bool musicPlaying = false)
	{
		Ui.AlertPrefab();
		Ui.ObjPayPrefab();
		EngineHost.AddScene("MainScene", () => { });
		EngineHost.AddScene("LoadingScene", () => loads++);
		EngineHost.AddScene("MapScene", () =>
		{
			GameObject sound = new GameObject("SoundBackground");
			sound.tag = "SoundBackground";
			sound.AddComponent<AudioSource>();
			if (musicPlaying) sound.audio.Play();
			GameObject root = Ui.Root();
			Transform t = root.GetComponentInChildren<Camera>().transform;
			root.SetActive(false);
			EventListen2Map m = root.AddComponent<EventListen2Map>();
			m.btnPersonal = Ui.Button("BtnPersonal", t);
			m.btnCharge = Ui.Button("BtnCharge", t);
			m.btnBack = Ui.Button("BtnBack", t);
			m.btnContinue = Panel("BtnContinue", t, "Label");
			m.btnContinue.AddComponent<UIButton>();
			m.btnContinue.AddComponent<UIButtonScale>();
			m.btnContinue.AddComponent<UIPlaySound>();
			m.btnMapSelPre = Ui.Button("BtnMapSelPre", t);
			m.btnMapSelNext = Ui.Button("BtnMapSelNext", t);
			m.btnSelPre = Ui.Button("BtnSelPre", t);
			m.btnSelNext = Ui.Button("BtnSelNext", t);
			m.picIconName = Sprite("PicIconName", t);
			m.txtHeroName = Ui.Label("TxtHeroName", t);
			m.txtInstanceCount = Ui.Label("TxtInstanceCount", t);
			m.txtCoinCount = Ui.Label("TxtCoinCount", t);
			m.panCup = Ui.Button("PanCup", t);
			m.panCupGold = Panel("Gold", m.panCup.transform, "Condition", "Coin");
			m.panCupSilver = Panel("Silver", m.panCup.transform, "Condition", "Coin");
			m.panCupCopper = Panel("Copper", m.panCup.transform, "Condition", "Coin");
			m.txtConditionGold = L(m.panCupGold, "Condition");
			m.txtCoinGold = L(m.panCupGold, "Coin");
			m.txtConditionSilver = L(m.panCupSilver, "Condition");
			m.txtCoinSilver = L(m.panCupSilver, "Coin");
			m.txtConditionCopper = L(m.panCupCopper, "Condition");
			m.txtCoinCopper = L(m.panCupCopper, "Coin");
			m.imgLoading = Ui.Button("ImgLoading", t);
			m.viewScroll = Ui.Button("ViewScroll", t);
			m.viewScroll.AddComponent<UIPanel>().clipRange = new Vector4(0f, 0f, 480f, 320f);
			m.mapGrid = Ui.Button("MapGrid", m.viewScroll.transform);
			m.mapGrid.AddComponent<UICenterOnChild>();
			m.panResult = Panel("PanResult", t, "Rank", "Record", "NewRecord");
			m.txtRank = L(m.panResult, "Rank");
			m.txtRecord = L(m.panResult, "Record");
			m.txtNewRecord = L(m.panResult, "NewRecord");
			m.panInfo = Panel("PanInfo", t, "MapName", "Rule", "Car");
			m.txtMapName = L(m.panInfo, "MapName");
			m.txtRule = L(m.panInfo, "Rule");
			m.txtCar = L(m.panInfo, "Car");
			m.iconCar = Sprite("IconCar", m.panInfo.transform);
			m.panPlayers = Ui.Button("PanPlayers", t);
			m.panPlayers.AddComponent<UIPanel>();
			m.bgLight = Ui.Button("BgLight", t).AddComponent<TweenAlpha>();

			GameObject card = EngineHost.Prefab("Prefabs/UI/ItemInstance");
			card.tag = "ItemInstance";
			EventListen2ItemInstance c = card.AddComponent<EventListen2ItemInstance>();
			c.txtName = Ui.Label("TxtName", card.transform);
			c.imgMap = Sprite("ImgMap", card.transform);
			c.imgLock = Ui.Button("ImgLock", card.transform);
			m.ItemInstancePrefab = card;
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
			root.SetActive(true);
		});
		Application.LoadLevel("MapScene");
		EngineHost.Run(0.1f);
		return GameObject.FindGameObjectWithTag("UIRoot").GetComponent<EventListen2Map>();
	}

	static EventListen2Map Map()
	{
		return GameObject.FindGameObjectWithTag("UIRoot").GetComponent<EventListen2Map>();
	}

	static List<EventListen2ItemInstance> Cards()
	{
		List<EventListen2ItemInstance> list = new List<EventListen2ItemInstance>();
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("ItemInstance")) list.Add(go.GetComponent<EventListen2ItemInstance>());
		return list;
	}

	static EventListen2ItemPlayer[] Players(EventListen2Map m)
	{
		return m.panPlayers.GetComponentsInChildren<EventListen2ItemPlayer>();
	}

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
		PayLogic.SetCurrentLevelIndex("career", 9);
		GameSettings.MusicSwitch = 1;
		EventListen2Map m = Open();
		Assert.Equal("Ace", m.txtHeroName.text);
		Assert.Equal("head_u_03", m.picIconName.spriteName);
		Assert.Equal("2 / 4", m.txtInstanceCount.text);
		Assert.Equal("1234", m.txtCoinCount.text);
		List<EventListen2ItemInstance> cards = Cards();
		Assert.Equal(4, cards.Count);
		for (int i = 0; i < 4; i++)
		{
			Assert.Same(m.mapGrid.transform, cards[i].transform.parent);
			Assert.Equal(new Vector3(480f * i, -10f, 0f), cards[i].transform.localPosition);
			Assert.Equal(RaceConfig.GetLevelInfo(i, "career").NameLevel, cards[i].txtName.text);
			Assert.Equal("img_map_" + (i + 1), cards[i].imgMap.spriteName);
			Assert.Equal(i >= 2, cards[i].imgLock.activeSelf);
		}
		Assert.False(m.imgLoading);
		Assert.Equal(-1440f, m.viewScroll.transform.localPosition.x);
		Assert.Equal(1440f, m.viewScroll.GetComponent<UIPanel>().clipRange.x);
		Assert.Equal(3, Index());
		Assert.True(GameObject.FindGameObjectWithTag("SoundBackground").audio.isPlaying);

		PlayerPrefs.DeleteKey("hero_name");
		PlayerPrefs.DeleteKey("hero_icon");
		RaceConfig.raceMode = "quick";
		PayLogic.SetCurrentLevelIndex("quick", -3);
		GameSettings.MusicSwitch = 0;
		m = Open(true);
		Assert.Equal("Hero", m.txtHeroName.text);
		Assert.Equal("head_u_01", m.picIconName.spriteName);
		Assert.Equal("2 / 4", m.txtInstanceCount.text);
		Assert.Equal(new[] { "快速赛", "计时快速赛" }, Cards().ConvertAll(c => c.txtName.text));
		Assert.Equal(0f, m.viewScroll.transform.localPosition.x);
		Assert.Equal("雪山隧道（正向、1圈）", m.txtMapName.text);
		Assert.False(GameObject.FindGameObjectWithTag("SoundBackground").audio.isPlaying);
	}

	[Fact]
	public void LevelInfoShowsArrowsCupsResultRuleCarAndPlayers()
	{
		PlayerPrefs.SetString("hero_name", "Ace");
		EventListen2Map m = Open();
		Assert.False(m.btnMapSelPre.activeSelf);
		Assert.False(m.btnSelPre.activeSelf);
		Assert.True(m.btnMapSelNext.activeSelf && m.btnSelNext.activeSelf);
		Assert.Equal("继续", m.btnContinue.GetComponentInChildren<UILabel>().text);
		Assert.Equal(new[] { "第1名", "第2名", "第3名" }, new[] { m.txtConditionGold.text, m.txtConditionSilver.text, m.txtConditionCopper.text });
		Assert.Equal(new[] { "3000", "2000", "1000" }, new[] { m.txtCoinGold.text, m.txtCoinSilver.text, m.txtCoinCopper.text });
		Assert.Equal(Vector3.zero, m.panCup.transform.localPosition);
		Assert.Equal("无", m.txtRank.text);
		Assert.Equal("--:--.--", m.txtRecord.text);
		Assert.Equal("1000", m.txtNewRecord.text);
		Assert.Equal("海滨公路（正向、2圈）", m.txtMapName.text);
		Assert.Equal("排位赛（前3名）", m.txtRule.text);
		Assert.Equal("ico_carRecommend", m.iconCar.spriteName);
		Assert.Equal("车辆推荐：高尔夫 GOLF", m.txtCar.text);
		EventListen2ItemPlayer[] players = Players(m);
		Assert.Equal(new[] { "阿飞", "小雷", "Ace" }, System.Array.ConvertAll(players, p => p.txtName.text));
		Assert.Equal(new Vector3(100f, -195f, 0f), players[1].transform.localPosition);
		Assert.Equal(new Vector3(-20f, -220f, 0f), players[2].transform.localPosition);

		PlayerPrefs.SetInt("C02_RANK", 2);
		PlayerPrefs.SetFloat("C02_RECORD", 75.5f);
		PayLogic.SetCurrentLevelIndex("career", 1);
		m = Open();
		Assert.Equal(new[] { "01:20.00", "01:40.00" }, new[] { m.txtConditionGold.text, m.txtConditionCopper.text });
		Assert.False(m.panCupSilver.activeSelf);
		Assert.True(m.panCupGold.activeSelf && m.panCupCopper.activeSelf);
		Assert.Equal(new Vector3(40f, 0f, 0f), m.panCup.transform.localPosition);
		Assert.Equal("第2名", m.txtRank.text);
		Assert.Equal("01:15.50", m.txtRecord.text);
		Assert.Equal("计时赛（01:40.00内到达）", m.txtRule.text);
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
	}
}
