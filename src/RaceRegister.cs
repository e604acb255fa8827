/*
 * Tracks one car's progress: laps, start-line counter, distances, per-lap times, finish state and
 * standing. Behind defines the order RaceManager.UpdateStandings sorts registers by.
 */
using UnityEngine;

public class RaceRegister{
	public enum LapStatus: int {
		Racing = 0,
		NewLap,
		Finished
	}
	public RaceConfig.VehicleInfo vehicle;
	public bool finished = false;
	public bool reverse = false;
	public int currentLap  = 0;
	public float currentDistance = 0f;
	public float passDistance = 0f;
	// 剩余距离
	public float leftDistance = 0f;
	// 每圈的计数
	public int reachCounter = -1;
	// 名次
	public int standing = 0;
	public int coins = 0;
	public float[] timeRecords = new float[3];
	public float totalTime;
	public int nitroFireCount;
	public RaceRegister(RaceConfig.VehicleInfo vehicle) {
		this.vehicle = vehicle;
	}
	
	public void Reset() {
		for(int i = 0 ; i < 3 ; i++) {
			timeRecords[i] = 0f;
		}
		finished = false;
		reverse = false;
		reachCounter = -1;
		currentLap = 0;
		currentDistance = 0f;
		leftDistance = 0;
		coins = 0;
		totalTime = 0;
		nitroFireCount = 0;
	}
	
	/// <summary>
	/// The finished check also keeps timeRecords from being indexed once currentLap has reached
	/// circles.
	/// </summary>
	public void UpdateCurrentTime() {
		// recoard time 
		if(finished) {
			return;
		}
		timeRecords[currentLap] += Time.deltaTime;
	}
	
	// force finished 
	public void ForceFinished(float lapDistance) {
		if(finished) {
			return;
		}
		finished = true;
		// 将后面的圈记为表中程
		float lapTime = timeRecords[currentLap] * lapDistance / currentDistance;
		for(int i = currentLap ; i < RaceManager.levelConfig.circles; i++) {
			timeRecords[i] = lapTime;
		}
		UpdateTotalTime();
	}
	
	public void UpdateTotalTime() {
		totalTime = 0;
		for(int i = 0 ; i < RaceManager.levelConfig.circles; i++) {
			totalTime += timeRecords[i];
		}
	}
	
	/// <summary>
	/// reachCounter starts at -1, so the first +1 only reaches 0 and the next reaches 1, which ends
	/// a lap and resets it to 0; a -1 undoes a crossing.
	/// </summary>
	public LapStatus CheckFinished(int direction) {
		// count up/down
		reachCounter += direction;
		if(reachCounter >= 1) {
			if(++currentLap >= RaceManager.levelConfig.circles) {
				finished = true;
				UpdateTotalTime();
				return LapStatus.Finished;
			} else {
				reachCounter = 0;
				return LapStatus.NewLap;
			}
		} else {
			return LapStatus.Racing;
		}
	}
	
	/// <summary>
	/// Finished cars rank by total time and ahead of unfinished ones, which rank by remaining
	/// distance; ties return false so the sort leaves them in place.
	/// </summary>
	public bool Behind(RaceRegister register) {
		// both finish
		if(finished) {
			if(register.finished) {
				return totalTime > register.totalTime;
			} else {
				return false;
			}						
		} 
		// else behind
		if(register.finished) {
			return true;
		}
		return leftDistance > register.leftDistance;
	}
	
	public void Show() {
		Debug.Log("register:" + vehicle.name +"," + currentLap + " - " + reachCounter + " - " + currentDistance + " == " + leftDistance);
	}
}
