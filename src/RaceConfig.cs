/*
 * Builds the game's static car and level tables in IntializeLevels: cars go into CarDictionary,
 * and levels go into a show list and an id dictionary for each mode, with saved unlock state
 * applied as each entry is added. From those tables it makes one RaceConfig per level in show
 * order, which LEVELS serves for the current raceMode and which GetLevelInfo pairs with the
 * LevelInfo behind it. A RaceConfig turns the level's map id into a road scene and carries its
 * direction, lap count and AI drivers.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Engine values of a vehicle: top speed in km/h, acceleration in m/s² and the steer angle at
/// standstill in degrees.
/// </summary>
public class EngineData {
	public float topSpeed;
	public float acceleration;
	public float maxSteerAngle;

	public EngineData(float topSpeed, float acceleration, float maxSteerAngle) {
		this.topSpeed = topSpeed;
		this.acceleration = acceleration;
		this.maxSteerAngle = maxSteerAngle;
	}
}

/// <summary>
/// The level and car tables, and the race set-up of one career level.
/// </summary>
public class RaceConfig {
	public enum RoadDirection {
		Positive,
		Negative
	}

	/// <summary>
	/// The values are indices into ROAD_NAMES, so S01=0 maps to RaceScene_S01; keep both in the
	/// same order.
	/// </summary>
	public enum RoadId {
		S01 = 0,
		S02,
		S03,
		S04,
		S05
	}

	public class VehicleInfo {
		public string name;
		public string namePlayer;
		public string imgHead;
		public string nameVehicle;
		public CarPaintInfo carPaintInfo;
		public EngineData engineData;
		public bool isHero;

		public VehicleInfo(string name, string namePlayer, string imgHead, string nameVehicle, CarPaintInfo carPaintInfo, EngineData engineData) {
			this.name = name;
			this.namePlayer = namePlayer;
			this.imgHead = imgHead;
			this.nameVehicle = nameVehicle;
			this.carPaintInfo = carPaintInfo;
			this.engineData = engineData;
		}
	}

	// class variables ===============================
	public static string raceMode = "career";
	public static readonly string[] ROAD_NAMES = new string[] {"RaceScene_S01", "RaceScene_S02", "RaceScene_S03", "RaceScene_S04", "RaceScene_S05"};
	// the levels of the current race mode
	public static RaceConfig[] LEVELS {
		// Any mode other than "quick" falls back to the career table; both tables are null until
		// IntializeLevels runs.
		get { return raceMode.Equals("quick") ? quickLevels : careerLevels; }
	}
	static RaceConfig[] careerLevels;
	static RaceConfig[] quickLevels;
	public static List<string> LevelShowList2Career;
	public static List<string> LevelShowList2Quick;
	public static Dictionary<string, LevelInfo> LevelDictory2Career;
	public static Dictionary<string, LevelInfo> LevelDictory2Quick;
	public static Dictionary<string, CarInfo> CarDictionary;

	// member =========================
	public string roadName;
	public RoadId roadId;
	public RoadDirection direction;
	public int circles;
	public List<VehicleInfo> AIs;

	public RaceConfig(LevelInfo info) {
		// Enum.Parse turns a map id such as "S03" into RoadId.S03 (2), giving RaceScene_S03; an id
		// not in RoadId throws ArgumentException.
		roadId = (RoadId)System.Enum.Parse(typeof(RoadId), info.MapId);
		roadName = ROAD_NAMES[(int)roadId];
		direction = info.IsDirectionPositive ? RoadDirection.Positive : RoadDirection.Negative;
		circles = info.Round;
		AIs = info.PlayerList;
	}

	public int GetAICount() {
		return AIs.Count;
	}

	/// <summary>
	/// The index is the show position, 0 for the first level listed; an index past the list throws
	/// ArgumentOutOfRangeException, and a null mode throws on Equals.
	/// </summary>
	public static LevelInfo GetLevelInfo(int index, string mode) {
		if (mode.Equals("quick")) {
			return LevelDictory2Quick[LevelShowList2Quick[index]];
		}
		return LevelDictory2Career[LevelShowList2Career[index]];
	}

	public static void IntializeLevels() {
		// Rebuilt from scratch on each call, so a repeated call discards the earlier tables and
		// reapplies saved unlocks.
		CarDictionary = new Dictionary<string, CarInfo>();
		AddCar(new CarInfo("GOLF", "高尔夫", "GOLF", 0, 0, 0, false));
		AddCar(new CarInfo("R8", "奥迪R8", "R8", 30000, 0, (int)PayConstant.PayPointNum.UNLOCK_CAR_R8, true));
		AddCar(new CarInfo("FERRARI458", "法拉利458", "FERRARI 458", 0, 4, (int)PayConstant.PayPointNum.UNLOCK_CAR_F458, true));
		AddCar(new CarInfo("LAMBORGHINI", "兰博基尼", "LAMBORGHINI", 0, 6, (int)PayConstant.PayPointNum.UNLOCK_CAR_LP570, true));
		AddCar(new CarInfo("MUSTANG", "野马", "MUSTANG", 80000, 0, (int)PayConstant.PayPointNum.UNLOCK_CAR_NUSTAND, true));
		AddCar(new CarInfo("AGERA", "科尼赛克", "AGERA", 0, 8, (int)PayConstant.PayPointNum.UNLOCK_CAR_AGERA, true));
		AddCar(new CarInfo("BUGATTI", "布加迪", "BUGATTI", 0, 20, (int)PayConstant.PayPointNum.CHARGE_BIG, true));

		// These paint and engine objects are shared by every driver that uses them, so changing
		// one changes them all.
		CarPaintInfo red = new CarPaintInfo(Color.red, 0, 0, 0);
		CarPaintInfo blue = new CarPaintInfo(Color.blue, 5000, 0, 0);
		CarPaintInfo yellow = new CarPaintInfo(Color.yellow, 0, 2, (int)PayConstant.PayPointNum.UNLOCK_COLOR1);
		EngineData slow = new EngineData(160, 6, 30);
		EngineData fast = new EngineData(220, 8, 30);

		LevelShowList2Career = new List<string>();
		LevelDictory2Career = new Dictionary<string, LevelInfo>();
		// Career order: C01 to C04 get Seq "1" to "4" and LEVELS indices 0 to 3.
		AddLevel(new LevelInfo("C01", "career", "新手上路", "海滨公路", "S01", "img_map_1", 1, 1, 1, 2, 3, true, 2, false, "GOLF",
			3000, 2000, 1000, 500, 1000, 3, false, false, 0, 0, 2,
			Drivers(Driver("AI_01", "阿飞", "head_01", "GOLF", red, slow), Driver("AI_02", "小雷", "head_02", "R8", blue, slow)), 0, "255_128_0"), "career");
		AddLevel(new LevelInfo("C02", "career", "时间挑战", "城市环线", "S02", "img_map_2", 2, 2, 80, 0, 100, false, 1, false, "GOLF",
			4000, 3000, 2000, 800, 1500, 1, false, false, 0, 0, 0, Drivers(), 0, "0_128_255"), "career");
		AddLevel(new LevelInfo("C03", "career", "高手对决", "山间小道", "S03", "img_map_3", 3, 1, 1, 0, 0, true, 3, true, "R8",
			5000, 4000, 3000, 1000, 2000, 4, true, false, 20000, 0, 3,
			Drivers(Driver("AI_03", "阿强", "head_03", "R8", red, fast), Driver("AI_04", "小美", "head_04", "FERRARI458", yellow, fast), Driver("AI_05", "大龙", "head_05", "LAMBORGHINI", blue, fast)), 0, "128_0_255"), "career");
		AddLevel(new LevelInfo("C04", "career", "终极之战", "沙漠公路", "S04", "img_map_4", 4, 1, 1, 2, 3, false, 3, false, "BUGATTI",
			8000, 6000, 4000, 1500, 3000, 3, true, true, 0, 6, 2,
			Drivers(Driver("AI_06", "飞鹰", "head_06", "AGERA", red, fast), Driver("AI_07", "闪电", "head_07", "BUGATTI", blue, fast)), 0, "255_0_0"), "career");

		LevelShowList2Quick = new List<string>();
		LevelDictory2Quick = new Dictionary<string, LevelInfo>();
		// Q01 and Q02 form a separate list, so their Seq restarts at "1".
		AddLevel(new LevelInfo("Q01", "quick", "快速赛", "雪山隧道", "S05", "img_map_5", 1, 1, 1, 2, 3, true, 1, false, "GOLF",
			2000, 1000, 500, 200, 500, 2, false, false, 0, 0, 1,
			Drivers(Driver("AI_08", "小雪", "head_08", "MUSTANG", yellow, slow)), 0, "255_255_255"), "quick");
		AddLevel(new LevelInfo("Q02", "quick", "计时快速赛", "海滨公路", "S01", "img_map_1", 2, 2, 60, 70, 90, false, 2, false, "GOLF",
			2000, 1000, 500, 200, 500, 1, true, true, 0, 6, 0, Drivers(), 0, "0_255_0"), "quick");

		// Built only after every AddLevel, so LEVELS[i] and GetLevelInfo(i, mode) describe the
		// same level.
		careerLevels = Levels(LevelShowList2Career, LevelDictory2Career);
		quickLevels = Levels(LevelShowList2Quick, LevelDictory2Quick);
	}

	// class helper
	static void AddCar(CarInfo car) {
		// A saved lock state of 1 unlocks the car; any other value keeps the table's default.
		if (PayLogic.LockStateOfCar(car.NameObj) == 1) {
			car.Locked = false;
		}
		// Indexer assignment, so a repeated NameObj replaces the earlier car instead of throwing.
		CarDictionary[car.NameObj] = car;
	}

	static void AddLevel(LevelInfo info, string mode) {
		// Any mode but "quick" goes to the career lists.
		List<string> showList = mode.Equals("quick") ? LevelShowList2Quick : LevelShowList2Career;
		Dictionary<string, LevelInfo> levels = mode.Equals("quick") ? LevelDictory2Quick : LevelDictory2Career;
		showList.Add(info.Id);
		// The one-based position as text: the third level added to a mode gets "3".
		info.Seq = showList.Count.ToString();
		// This only unlocks; a level added locked stays locked unless its saved flag is 1.
		if (PlayerPrefs.GetInt(Constant.GetKeyLevelLocked(info.Id), 0) == 1) {
			info.Locked = false;
		}
		// A repeated id would replace the entry here but appear twice in the show list.
		levels[info.Id] = info;
	}

	static RaceConfig[] Levels(List<string> showList, Dictionary<string, LevelInfo> levels) {
		RaceConfig[] configs = new RaceConfig[showList.Count];
		for (int i = 0; i < configs.Length; i++) {
			configs[i] = new RaceConfig(levels[showList[i]]);
		}
		return configs;
	}

	static VehicleInfo Driver(string name, string namePlayer, string imgHead, string nameVehicle, CarPaintInfo paint, EngineData engine) {
		return new VehicleInfo(name, namePlayer, imgHead, nameVehicle, paint, engine);
	}

	/// <summary>
	/// Drivers() with no arguments yields an empty list, so C02 and Q02 race with no AIs and
	/// GetAICount gives 0.
	/// </summary>
	static List<VehicleInfo> Drivers(params VehicleInfo[] drivers) {
		return new List<VehicleInfo>(drivers);
	}
}
