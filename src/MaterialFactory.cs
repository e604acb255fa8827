using UnityEngine;

/// <summary>
/// Paints a car: every renderer of its "Body" children gets the paint colour (wheels, lights and
/// effects keep theirs).
/// </summary>
public class MaterialFactory {
	private const string NAME_BODY = "Body";

	public static void SetupForRace(GameObject car, CarPaintInfo paint, bool isHero) {
		Renderer[] renderers = car.GetComponentsInChildren<Renderer>();
		foreach(Renderer r in renderers) {
			if(r.name == NAME_BODY) {
				r.material.color = paint.color;
			}
		}
	}
}
