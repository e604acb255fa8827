using UnityEngine;

/// <summary>
/// What the player's car reads each frame: steer -1..1, accelerate, brake and handbrake.
/// </summary>
public class UserControlInput : MonoBehaviour {
	protected float carSteer;
	protected bool accelKey;
	protected bool brakeKey;
	protected bool handBrake;

	public float CarSteer {
		get { return carSteer; }
	}

	public bool AccelKey {
		get { return accelKey; }
	}

	public bool BrakeKey {
		get { return brakeKey; }
	}

	public bool HandBrake {
		get { return handBrake; }
	}
}
