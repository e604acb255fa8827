using UnityEngine;

/// <summary>
/// Follows its target from behind (third view) or from the bonnet (near view). It eases on real
/// time, because the preview and the countdown run with time stopped.
/// </summary>
public class CarCamera : MonoBehaviour {
	private const float THIRD_DISTANCE = 6f;
	private const float THIRD_HEIGHT = 2.5f;
	private const float NEAR_DISTANCE = -0.5f;
	private const float NEAR_HEIGHT = 1.2f;
	private const float LOOK_AHEAD = 10f;
	private const float DAMPING = 5f;

	[HideInInspector] public Transform myTransform;
	private bool thirdView = true;
	private Transform target;
	private float lastTime;

	public void Setup(RaceResource res) {
		myTransform = transform;
		GetComponent<Camera>().farClipPlane = res.cameraFarClipping;
	}

	public void SetTarget(WMCar car, Transform target) {
		this.target = target;
		Reset();
	}

	// jump to the place behind the target at once
	public void Reset() {
		lastTime = Time.realtimeSinceStartup;
		if(target != null) {
			Follow(1f);
		}
	}

	void LateUpdate() {
		float now = Time.realtimeSinceStartup;
		float delta = now - lastTime;
		lastTime = now;
		if(target != null) {
			Follow(Mathf.Clamp01(delta * DAMPING));
		}
	}

	void Follow(float t) {
		float distance = thirdView ? THIRD_DISTANCE : NEAR_DISTANCE;
		float height = thirdView ? THIRD_HEIGHT : NEAR_HEIGHT;
		Vector3 wanted = target.position - target.forward * distance + Vector3.up * height;
		myTransform.position = Vector3.Lerp(myTransform.position, wanted, t);
		myTransform.LookAt(target.position + target.forward * LOOK_AHEAD);
	}

	public bool IsThirdView {
		get { return thirdView; }
	}

	public void SwitchView() {
		SetView(!thirdView);
	}

	public void SetView(bool third) {
		thirdView = third;
		Reset();
	}
}
