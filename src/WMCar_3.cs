using UnityEngine;

// The AI car: WMCar drives it by the waypoints when autoDrive is set.
public class WMCar_3 : WMCar
{
    // When the hero finishes, the rest of the race is timed at this car's pace over the lap.
    public override void OnRaceFinished()
    {
        register.ForceFinished(raceMgr.RoadDistance);
    }
}
