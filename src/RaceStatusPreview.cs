/*
 * Plays a three-shot camera preview while scaled time is stopped, so it is paced by real time. The
 * shots drive forward from the start, sweep across the grid, then circle the hero, two seconds
 * each, before moving to the next status.
 */
using UnityEngine;

public class RaceStatusPreview : RaceStatusItem {
	private enum PreviewStep{
		ViewRoad,
		ViewCars,
		ViewHero
	}
	// preview
	private const float PREVIEW_TIMESTEP = 2;
	private float previewTime;
	private PreviewStep previewStep;
	private Transform previewObject;
	private float previewLastTime;
	private Transform startPoint;
	private float roadWidth;
	private float enterTime = -1;
	
	public RaceStatusPreview(RaceManager mgr, RaceStatus next): base(mgr, next) {
		// previewObject is always null at construction, so each instance makes its own camera
		// target object.
		if(previewObject == null) {
			GameObject obj = new GameObject("_PreviewObject");
			previewObject = obj.transform;
		}
		startPoint = mgr.StartPoint;
		roadWidth = mgr.RoadWidth - 8;
	}
	
	public override void Enter(RaceStatus from) {
		// stop timer
		mgr.StopTheTime();
		// time scale slow
		Time.timeScale = 0.1f;
		// Scaled time runs at 0.1 for the first half second of real time, then the ViewRoad step
		// sets it to 0.
		enterTime = Time.realtimeSinceStartup;
		mgr.carCamera.SetTarget(null, previewObject);
		mgr.sound.PlayBackgroundMusic();
		mgr.ScreenNeverSleep();
		mgr.UpdateLapPlane();
		// start from the road forward
		SwitchPreviewStep(PreviewStep.ViewRoad, startPoint.position, startPoint.rotation, 0);
	}
	
	private void SwitchPreviewStep(PreviewStep step, Vector3 p, Quaternion q, float r) {
		previewStep = step;
		previewTime = 0;
		previewLastTime = Time.realtimeSinceStartup;
		previewObject.position = p;
		previewObject.rotation = q;
		if(r != 0) {
			previewObject.Rotate(0, r, 0);
		}
		mgr.carCamera.Reset();
	}
	
	public override void Update() {
		// preview ending
		float realtime = Time.realtimeSinceStartup;
		float delta = realtime - previewLastTime;			
		previewTime += delta;
		switch(previewStep) {
		case PreviewStep.ViewRoad:
			// 镜头舒缓
			if(enterTime > 0 && Time.realtimeSinceStartup - enterTime > 0.5f) {
				enterTime = -1;
				Time.timeScale = 0f;
			}
			previewObject.Translate(0, 0, 6 * delta);
			if(previewTime > PREVIEW_TIMESTEP) {
				SwitchPreviewStep(PreviewStep.ViewCars, startPoint.position - startPoint.forward * 20 + startPoint.right * roadWidth / 2, startPoint.rotation, 180);
			}
			break;
		case PreviewStep.ViewCars:
			// Moves linearly from roadWidth / 2 right of centre to the same distance left over the
			// step; with a RoadWidth of 30 the width is 22, from 11 right to 11 left.
			previewObject.position = startPoint.position - startPoint.forward * 20 + startPoint.right * roadWidth / 2 - startPoint.right * roadWidth * (previewTime / PREVIEW_TIMESTEP);
			if(previewTime > PREVIEW_TIMESTEP) {
				SwitchPreviewStep(PreviewStep.ViewHero, mgr.racer.carTransform.position, mgr.racer.carTransform.rotation, 180);
			}			
			break;
		case PreviewStep.ViewHero:
			previewObject.Rotate(0, 60 * delta, 0);
			// preview complete
			if(previewTime > PREVIEW_TIMESTEP) {
				MoveStatusNext();
			}
			break;
		}
		previewLastTime = realtime;
		// Forced, since scaled time is stopped or slowed and the standings throttle counts scaled
		// time.
		mgr.UpdateStandings(true);
	}
}
