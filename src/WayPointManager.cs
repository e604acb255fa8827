/*
 * Empty component; its RequireComponent attribute makes Unity add a SplineInterpolator to the same
 * GameObject.
 */
using UnityEngine;

[AddComponentMenu("Racing Game Kit/Waypoint/WayPoint Manager")]
[ExecuteInEditMode]
[RequireComponent(typeof(SplineInterpolator))]
public class WayPointManager : MonoBehaviour
{
}
