using UnityEngine;

// The player's car: WMCar drives it from userInput, the race UI.
public class WMCar_4 : WMCar
{
}
