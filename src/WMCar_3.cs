using UnityEngine;

// The AI car: WMCar drives it by the waypoints when autoDrive is set.
public class WMCar_3 : WMCar
{
}
