/*
 * Checks the static level and car tables and the race start path. Each career entry is
 * cross-checked against its level config. Unlock flags are cleared by a level purchase plus a car
 * unlock, followed by a table rebuild. StartLevel is traced from its index bounds to the scene it
 * loads.
 */
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
	[Fact]
	public void TablesFillBothModesAndKeepUnlocks()
	{
		Assert.Equal(RaceConfig.LevelShowList2Career.Count, RaceConfig.LEVELS.Length);
		for (int i = 0; i < RaceConfig.LevelShowList2Career.Count; i++) {
			LevelInfo info = RaceConfig.GetLevelInfo(i, "career");
			Assert.Equal(RaceConfig.LevelShowList2Career[i], info.Id);
			// Seq is the 1-based position as text, so index 0 reads "1".
			Assert.Equal((i + 1).ToString(), info.Seq);
			Assert.Equal(info.Round, RaceConfig.LEVELS[i].circles);
			Assert.Equal(RaceConfig.LEVELS[i].roadName, RaceConfig.ROAD_NAMES[(int)RaceConfig.LEVELS[i].roadId]);
		}
		Assert.Equal(RaceConfig.LevelShowList2Quick[1], RaceConfig.GetLevelInfo(1, "quick").Id);
		Assert.Equal(RaceConfig.LevelShowList2Quick.Count, RaceConfig.LevelDictory2Quick.Count);
		Assert.Contains(RaceConfig.LevelDictory2Career.Values, l => l.Locked && l.LockLink);
		Assert.True(RaceConfig.CarDictionary["BUGATTI"].Locked);

		EventListen2Map.BuyLevelUpdateConfig();
		PayLogic.UnlockCar(RaceConfig.CarDictionary["BUGATTI"]);
		// Unlocks only show after IntializeLevels rebuilds the tables from stored state; the AGERA
		// entry stays locked, so the car unlock touches only the BUGATTI entry.
		RaceConfig.IntializeLevels();
		Assert.DoesNotContain(RaceConfig.LevelDictory2Career.Values, l => l.Locked);
		Assert.DoesNotContain(RaceConfig.LevelDictory2Quick.Values, l => l.Locked);
		Assert.False(RaceConfig.CarDictionary["BUGATTI"].Locked);
		Assert.True(RaceConfig.CarDictionary["AGERA"].Locked);
	}

	[Fact]
	public void StartLevelLoadsTheRoadThroughLoading()
	{
		RaceConfig.VehicleInfo hero = new RaceConfig.VehicleInfo("hero", "Hero", "head_u_01", "GOLF", null, null);
		RaceManager.levelConfig = null;
		// An index equal to LEVELS.Length is one past the end and must leave levelConfig null.
		RaceManager.StartLevel(RaceConfig.LEVELS.Length, hero, 0);
		Assert.Null(RaceManager.levelConfig);

		// Position 99 exceeds the field, so heroPosition ends at the level's AI count; the race is
		// reached through the loading scene, with the road name queued.
		RaceManager.StartLevel(0, hero, 99);
		Assert.Same(RaceConfig.LEVELS[0], RaceManager.levelConfig);
		Assert.Equal(RaceConfig.LEVELS[0].GetAICount(), RaceManager.heroPosition);
		Assert.Equal(Constant.SCENE_NAME_LOADING, Application.loadedLevelName);
		Assert.Equal(RaceConfig.LEVELS[0].roadName, Constant.SceneName2Load);
		Assert.False(hero.isHero);

		// Calling the internal step directly skips the loading scene; -1 gives heroPosition 0 and
		// marks the vehicle as hero.
		RaceManager.StartLevelInternal(RaceConfig.LEVELS[1], hero, -1);
		Assert.Equal(0, RaceManager.heroPosition);
		Assert.True(hero.isHero);
		Assert.Equal(RaceConfig.ROAD_NAMES[(int)RaceConfig.LEVELS[1].roadId], Application.loadedLevelName);

		Constant.CheckFirstIntoRaceBeforeAnim();
		// The default 1 in GetInt shows the key was written as -1 for career level 0.
		Assert.Equal(-1, PlayerPrefs.GetInt(Constant.GetKeyLevelFirst("career", 0), 1));
	}
}
