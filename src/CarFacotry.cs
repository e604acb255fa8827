using UnityEngine;

public class CarFacotry {
	public static GameObject CreateCar(string name, Vector3 position, Quaternion rotation) {
		return null;
	}
}
