using UnityEngine;

public class Waiting : MonoBehaviour {
	Transform myTrans;
	// Use this for initialization
	void Start () {
		myTrans = transform;
	}
	
	/// <summary>
	/// Turns one degree per physics step, so the spin speed follows the fixed timestep rather than
	/// the frame rate.
	/// </summary>
	void FixedUpdate () {
		myTrans.Rotate(0, 0, -1);
	}
}
