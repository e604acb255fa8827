/*
 * Loads a car prefab by name from the car resources path and instantiates it at the given position
 * and rotation.
 */
using UnityEngine;

public class CarFacotry {
	private const string CAR_PREFAB_PATH = "Prefab/Car/";

	public static GameObject CreateCar(string name, Vector3 position, Quaternion rotation) {
		GameObject prefab = Resources.Load(CAR_PREFAB_PATH + name) as GameObject;
		return Object.Instantiate(prefab, position, rotation) as GameObject;
	}
}
