// Stand-in for the SplineInterpolator script of the Unity wiki: only named by RequireComponent.
using UnityEngine;

public class SplineInterpolator : MonoBehaviour
{
}
