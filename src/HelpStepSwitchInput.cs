/*
 * A help step that, once enabled, also shows the race UI's switch-input button.
 */
using System;
using UnityEngine;

[Serializable]
public class HelpStepSwitchInput : HelpStepBase
{
    public override void OnEnable(RaceUI_NGUI raceGui)
    {
        base.OnEnable(raceGui);
        raceGui.EnableSwitchInputButton(true);
    }            
}
