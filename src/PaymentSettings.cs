/// <summary>
/// Holds per-channel pay point tables that the plugins' Pay methods index by pay point number. MM,
/// CT and the App Store use flat string arrays, and CU uses a single-column 2D array. CM uses a
/// two-column object array whose cells PayAnd_CM casts to string, and BW pairs two strings per row.
/// The MM, CU, CT and CM tables each hold 15 rows, while BW and the App Store table hold 13.
/// GetPayPointFromBuyID turns a one-based buy id into a zero-based index, so 3 gives 2.
/// </summary>
public class PaymentSettings
{
	public static string[] PayPointInfo_MM = new string[]{"30000818994914","30000818994916","30000818994929","30000818994917","30000818994918","30000818994919","30000818994920","30000818994921","30000818994922","30000818994923","30000818994909","30000818994924","30000818994925","30000818994926","30000818994928"};

	public static string[,] PayPointInfo_CU = new string[,]
	{
		{"001"},
		{"003"},
		{"015"},
		{"004"},
		{"005"},
		{"006"},
		{"007"},
		{"008"},
		{"010"},
		{"011"},
		{"009"},
		{"012"},
		{"013"},
		{"014"},
		{"016"}
	};

	public static string[] PayPointInfo_CT = new string[]{ "157490","157481","5131177","157482","157483","157484","157485","157486","157488","157489","","157491","157492","5131176","5131178"};

	public static object[,] PayPointInfo_CM = new object[,]
	{
		{"true","001"},
		{"true","003"},
		{"true","014"},
		{"true","004"},
		{"true","005"},
		{"true","006"},
		{"true",""},
		{"true","008"},
		{"true","009"},
		{"true","010"},
		{"true",""},
		{"true","011"},
		{"true","012"},
		{"true","013"},
		{"true","015"},
	};

	public static readonly string[,] PayPointInfo_BW = new string[,]{{"01","1"}, 
		{"01","2 "}, 
		{"01","3"}, 
		{"10","4"}, 
		{"10","2"}, 
		{"01","2"}, 
		{"01","3"}, 
		{"10","2"}, 
		{"10","2"}, 
		{"10","6"}, 
		{"01","3"}, 
		{"01","1"}, 
		{"01","3"}};

	public static string[] PayPointInfo_APPSTORE = new string[]{
		"com.elmetor.drift.item1",
		"com.elmetor.drift.item2",
		"com.elmetor.drift.item3",
		"com.elmetor.drift.item4",
		"com.elmetor.drift.levels",
		"com.elmetor.drift.car.r8",
		"com.elmetor.drift.car.FERRARI458",
		"com.elmetor.drift.car.LAMBORGHINI",
		"com.elmetor.drift.car.MUSTANG",
		"com.elmetor.drift.car.AGERA",
		"com.elmetor.drift.regiser",
		"com.elmetor.drift.color1",
		"com.elmetor.drift.color1"
	};
	
	public static int GetPayPointFromBuyID(int buyId) {
		return buyId- 1;
	}
}
