using UnityEngine;

public class CarCamera : MonoBehaviour {
	[HideInInspector] public Transform myTransform;
	private bool thirdView = true;

	public void Setup(RaceResource res) {
		myTransform = transform;
	}

	public void SetTarget(WMCar car, Transform target) {
	}

	public void Reset() {
	}

	public bool IsThirdView {
		get { return thirdView; }
	}

	public void SwitchView() {
	}

	public void SetView(bool third) {
	}
}
