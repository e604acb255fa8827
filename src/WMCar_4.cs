using UnityEngine;

// The player's car: WMCar drives it from userInput, the race UI.
public class WMCar_4 : WMCar
{
    // Past the line the car drives on by itself behind the finish window.
    public override void OnRaceFinished()
    {
        EnableAutoDrive(true);
    }
}
