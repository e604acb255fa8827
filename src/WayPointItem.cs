using UnityEngine;

[AddComponentMenu("Racing Game Kit/Waypoint/WayPoint Item")]
public class WayPointItem : MonoBehaviour
{
	[HideInInspector] public Transform t;
	[HideInInspector] public float distance;
	[HideInInspector] public float angle;
	public float LeftWide = 10;
	public float RightWide = 10;
	// km/h above which a car brakes hard (handbrake) or soft on the way here; 0 turns it off
	public float HardBrakeSpeed = 0;
	public float SoftBrakeSpeed = 0;
}
