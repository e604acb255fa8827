using UnityEngine;

public class MaterialFactory {
	public static void SetupForRace(GameObject car, CarPaintInfo paint, bool isHero) {
	}
}
