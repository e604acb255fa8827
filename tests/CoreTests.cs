using UnityEngine;
using Xunit;

public class CoreTests : GameTest
{
	/// <summary>
	/// Compares by distance with a 1e-4 tolerance and prints both vectors on failure.
	/// </summary>
	static void Near(Vector3 want, Vector3 got) { Assert.True((want - got).magnitude < 1e-4f, want + " != " + got); }

	[Fact]
	public void RegisterCountsLapsBothWaysAndSumsTime()
	{
		RaceManager.levelConfig = RaceConfig.LEVELS[0];
		RaceRegister r = new RaceRegister(null);
		// The trace is: +1 takes the register from its start below zero to the line (Racing), -1
		// undoes that, and +1 crosses again, all without counting a lap.
		Assert.Equal(RaceRegister.LapStatus.Racing, r.CheckFinished(1));
		Assert.Equal(RaceRegister.LapStatus.Racing, r.CheckFinished(-1));
		Assert.Equal(RaceRegister.LapStatus.Racing, r.CheckFinished(1));
		EngineHost.Step(3f);
		r.UpdateCurrentTime();
		// After 3 s the next forward crossing completes lap 1, and its time becomes 3 s.
		Assert.Equal(RaceRegister.LapStatus.NewLap, r.CheckFinished(1));
		Assert.Equal(1, r.currentLap);
		Assert.Equal(RaceRegister.LapStatus.Racing, r.CheckFinished(-1));
		Assert.Equal(RaceRegister.LapStatus.Racing, r.CheckFinished(1));
		EngineHost.Step(2f);
		r.UpdateCurrentTime();
		// The -1/+1 pair gives no lap; the next forward crossing after 2 more seconds finishes the
		// two-lap race.
		Assert.Equal(RaceRegister.LapStatus.Finished, r.CheckFinished(1));
		Assert.True(r.finished);
		// The third time slot is never used for this level, so it stays 0; the total is 3 + 2 = 5.
		Assert.Equal(new float[] { 3f, 2f, 0f }, r.timeRecords);
		Assert.Equal(5f, r.totalTime);
	}

	[Fact]
	public void RegisterForceFinishedFillsRemainingLaps()
	{
		RaceManager.levelConfig = RaceConfig.LEVELS[2];
		RaceRegister r = new RaceRegister(null) { currentLap = 1, currentDistance = 250f };
		r.timeRecords = new float[] { 50f, 10f, 0f };
		r.ForceFinished(1000f);
		Assert.True(r.finished);
		// The expected 40 s fits scaling the current lap's 10 s for 250 units up to the 1000
		// passed in; the two unfinished laps each get that time, so the total is 50 + 40 + 40 =
		// 130.
		Assert.Equal(new float[] { 50f, 40f, 40f }, r.timeRecords);
		Assert.Equal(130f, r.totalTime);
	}

	[Fact]
	public void RegisterBehind()
	{
		RaceRegister a = new RaceRegister(null) { finished = true, totalTime = 90f };
		RaceRegister b = new RaceRegister(null) { finished = true, totalTime = 80f };
		RaceRegister c = new RaceRegister(null) { leftDistance = 100f };
		RaceRegister d = new RaceRegister(null) { leftDistance = 50f };
		// Between finished racers the longer total time is behind; a finished racer is never
		// behind an unfinished one; between unfinished racers the one with more distance left is
		// behind.
		Assert.True(a.Behind(b));
		Assert.False(b.Behind(a));
		Assert.False(a.Behind(c));
		Assert.True(c.Behind(a));
		Assert.True(c.Behind(d));
		Assert.False(d.Behind(c));
	}

	[Fact]
	public void SettingsLoadDefaultsAndReadBackSaves()
	{
		GameSettings.LoadData();
		int[] defaults = { (int)GameSettings.ControlWayEnum.KEY, 1, 1, (int)GameSettings.ViewIndexEnum.Far, 2 };
		System.Func<int[]> now = () => new[] { GameSettings.ControlWay, GameSettings.MusicSwitch, GameSettings.SoundSwitch, GameSettings.ViewIndex, GameSettings.RenderQuality };
		Assert.Equal(defaults, now());
		// Loading the defaults also applies render quality 2 to QualitySettings.
		Assert.Equal(2, QualitySettings.GetQualityLevel());
		GameSettings.ControlWay = 0; GameSettings.MusicSwitch = 0; GameSettings.SoundSwitch = 0; GameSettings.ViewIndex = 1; GameSettings.RenderQuality = 1;
		GameSettings.QualitySuggestCount = 4;
		// Setting a property writes PlayerPrefs at once; the fallback 9 would show if music had
		// not been saved.
		Assert.Equal(0, PlayerPrefs.GetInt(Constant.KEY_MUSIC_SWITCH, 9));
		// Setting RenderQuality changes the quality level immediately, not only on the next load.
		Assert.Equal(1, QualitySettings.GetQualityLevel());
		GameSettings.LoadData();
		Assert.Equal(new[] { 0, 0, 0, 1, 1 }, now());
		Assert.Equal(4, GameSettings.QualitySuggestCount);
		EngineHost.Reset();
		// After EngineHost.Reset, LoadData must see no saved values and return to the defaults.
		GameSettings.LoadData();
		Assert.Equal(defaults, now());
	}

	[Fact]
	public void GuideUnfinishedOnlyAtCareerStart()
	{
		GameSettings.LoadData();
		Assert.False(GameSettings.GuideFinished4Key);
		Assert.False(GameSettings.GuideFinished4Gravity);
		PayLogic.SetCurrentLevelIndex("career", 1);
		// Once the career index is past 0, both guides count as finished.
		Assert.True(GameSettings.GuideFinished4Key && GameSettings.GuideFinished4Gravity);
		RaceConfig.raceMode = "quick";
		Assert.True(GameSettings.GuideFinished4Key && GameSettings.GuideFinished4Gravity);
		RaceConfig.raceMode = "career";
		PayLogic.SetCurrentLevelIndex("career", 0);
		GameSettings.GuideFinished4Gravity = true;
		// Setting the gravity guide flag leaves the key guide flag unchanged.
		Assert.False(GameSettings.GuideFinished4Key);
		Assert.True(GameSettings.GuideFinished4Gravity);
		GameSettings.GuideFinished4Gravity = false;
	}

	[Fact]
	public void LoadLevelKeepsSceneNames()
	{
		Constant.LoadLevelByLoading(Constant.SCENE_NAME_MAIN, Constant.SCENE_NAME_MAP_SELECT);
		Assert.Equal(Constant.SCENE_NAME_LOADING, Application.loadedLevelName);
		Constant.LoadLevel(Constant.SCENE_NAME_MAP_SELECT, Constant.SCENE_NAME_CAR_SELECT);
		Assert.Equal(Constant.SCENE_NAME_CAR_SELECT, Application.loadedLevelName);
		// LoadLevel goes straight to the target and records the scene it came from.
		Assert.Equal(Constant.SCENE_NAME_MAP_SELECT, Constant.SceneNameLast);
		Constant.LoadLevelByLoading(null, "");
		Assert.Equal(Constant.SCENE_NAME_LOADING, Application.loadedLevelName);
		Assert.Equal(Constant.SCENE_NAME_MAP_SELECT, Constant.SceneNameLast);
		// A null source and an empty target leave both recorded names as they were, and the
		// loading scene is still loaded.
		Assert.Equal(Constant.SCENE_NAME_MAP_SELECT, Constant.SceneName2Load);
		Constant.LoadLevelByLoading("", Constant.SCENE_NAME_RACE);
		// An empty source keeps the last scene, while a real target replaces the scene to load.
		Assert.Equal(Constant.SCENE_NAME_MAP_SELECT, Constant.SceneNameLast);
		Assert.Equal(Constant.SCENE_NAME_RACE, Constant.SceneName2Load);
	}

	[Fact]
	public void LoadTimeCapsAndPassResultKey()
	{
		// Setting the non-public start time to 0 makes the elapsed time huge, so GetLoadTime must
		// give its cap of "99".
		typeof(Constant).GetField("timeBegin", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, 0d);
		Assert.Equal("99", Constant.GetLoadTime());
		Constant.CheckFirstClickMap();
		Assert.Equal("00", Constant.GetLoadTime());
		// The key is the prefix followed directly by the level id, then "_" and the result.
		Assert.Equal("LEVEL_FIRST_PASS_RESULTL3_gold", Constant.GetKeyLevelFirstPassResult("L3", "gold"));
	}

	[Fact]
	public void LevelInfoTexts()
	{
		LevelInfo c1 = RaceConfig.LevelDictory2Career["C01"], c2 = RaceConfig.LevelDictory2Career["C02"];
		Assert.Equal("海滨公路（正向、2圈）", c1.MapNameFull);
		Assert.Equal("城市环线（反向、1圈）", c2.MapNameFull);
		string[] ids = { "S01", "S02", "S03", "S04", "S05", "S09" }, imgs = { "img_mapLine_3", "img_mapLine_1", "img_mapLine_2", "img_mapLine_4", "img_mapLine_5", "" };
		string[] modes = { "", "排位赛", "计时赛", "淘汰赛", "漂移赛", "杀戮赛", "" };
		LevelInfo l = new LevelInfo();
		// S09 has no road image and gives an empty name.
		for (int i = 0; i < ids.Length; i++) { l.MapId = ids[i]; Assert.Equal(imgs[i], l.RoadImg); }
		// Mode indexes 0 and 6 fall outside the named modes and give empty names.
		for (int i = 0; i < modes.Length; i++) { l.PlayModeIndex = i; Assert.Equal(modes[i], l.PlayModeName); }
		Assert.Equal("第3名", c1.GetConditionShow(3));
		// A time condition is shown as minutes, seconds and hundredths: 83 = 1 × 60 + 23 gives
		// 01:23.00.
		Assert.Equal("01:23.00", c2.GetConditionShow(83));
		Assert.Equal("", l.GetConditionShow(3));
		Assert.Equal(3, c1.ConditionPass);
		Assert.Equal("排位赛（前3名）", c1.Condition);
		Assert.Equal("计时赛（01:40.00内到达）", c2.Condition);
		Assert.Equal("", l.Condition);
		c1.ConditionCopper = 0;
		// Each medal threshold set to 0 drops out, so the pass condition falls back to the next
		// one, from 3 to 2, then 1, then 0.
		Assert.Equal(2, c1.ConditionPass);
		Assert.Equal("排位赛（前2名）", c1.Condition);
		c1.ConditionSilver = 0;
		Assert.Equal(1, c1.ConditionPass);
		Assert.Equal("排位赛（前1名）", c1.Condition);
		c1.ConditionGold = 0;
		Assert.Equal(0, c1.ConditionPass);
		Assert.Equal(new[] { 3000, 2000, 1000, 500, 500, 500 }, c1.Reward2ResultArray);
		Assert.Equal(new Color(1f, 128f / 255, 0f), c1.BgColor);
	}

	[Fact]
	public void CoinBankAddsAndKeeps()
	{
		Assert.Equal(0, PayConstant.CoinBank);
		Assert.Equal(500, PayConstant.AddCoin2Bank(500));
		// AddCoin2Bank returns the new balance; a negative amount takes coins away, 500 - 200 =
		// 300, and the balance is saved under KEY_COIN_COUNT.
		Assert.Equal(300, PayConstant.AddCoin2Bank(-200));
		Assert.Equal(300, PlayerPrefs.GetInt(Constant.KEY_COIN_COUNT));
	}

	[Fact]
	public void ShadowKeepsAboveParentLookingDown()
	{
		GameObject car = new GameObject("car");
		car.transform.position = new Vector3(1, 2, 3);
		car.transform.rotation = Quaternion.Euler(0, 90, 0);
		GameObject shadow = new GameObject("shadow");
		shadow.transform.parent = car.transform;
		shadow.AddComponent<BlobShadowController>();
		EngineHost.Step();
		// After one frame the shadow sits at the car's x and z with a fixed height offset,
		// pointing straight down.
		Near(new Vector3(1, 10.246965f, 3), shadow.transform.position);
		Near(Vector3.down, shadow.transform.forward);
		// At a yaw of 90 the car's forward is world right, so the shadow's up follows the car's
		// heading.
		Near(Vector3.right, shadow.transform.up);
		car.transform.position = new Vector3(-5, 0, 4);
		EngineHost.Step();
		// Moving the car moves the shadow to the same offset above it in the next frame.
		Near(new Vector3(-5, 8.246965f, 4), shadow.transform.position);
	}

	[Fact]
	public void WaitingTurnsEachFixedUpdate()
	{
		GameObject spinner = new GameObject("spinner");
		spinner.AddComponent<Waiting>();
		for (int i = 1; i <= 3; i++) {
			EngineHost.Step();
			Assert.Equal(360f - i, spinner.transform.eulerAngles.z, 3);
		}
	}

	[Fact]
	public void ItemPlayerShowsRacerAndHero()
	{
		GameObject go = new GameObject("item");
		EventListen2ItemPlayer item = go.AddComponent<EventListen2ItemPlayer>();
		item.background = go.AddComponent<UIWidget>();
		item.iconHead = new GameObject("icon").AddComponent<UISprite>();
		item.txtName = new GameObject("name").AddComponent<UILabel>();
		// The red expected for the hero's background.
		Color red = new Color(0.99f, 0.05f, 0.11f);
		RaceConfig.VehicleInfo ai = RaceConfig.LEVELS[0].AIs[0];
		item.ShowInfo(ai);
		Assert.Equal(Color.white, item.background.color);
		Assert.Equal(ai.imgHead, item.iconHead.spriteName);
		Assert.Equal(ai.namePlayer, item.txtName.text);
		ai.isHero = true;
		item.ShowInfo(ai);
		Assert.Equal(red, item.background.color);
		item.background.color = Color.white;
		item.ShowHeroInfo();
		Assert.Equal(red, item.background.color);
		// With nothing saved, ShowHeroInfo falls back to the default icon and name.
		Assert.Equal(Constant.VAL_HERO_ICON_DEFAULT, item.iconHead.spriteName);
		Assert.Equal(Constant.VAL_HERO_NAME_DEFAULT, item.txtName.text);
		PlayerPrefs.SetString(Constant.KEY_HERO_ICON, "head_u_04");
		PlayerPrefs.SetString(Constant.KEY_HERO_NAME, "Ace");
		item.ShowHeroInfo();
		// Saved values in PlayerPrefs replace the default icon and name.
		Assert.Equal("head_u_04", item.iconHead.spriteName);
		Assert.Equal("Ace", item.txtName.text);
	}
}
