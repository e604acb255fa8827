using UnityEngine;

public class WMCar_2 : WMCar_1
{
    [HideInInspector]
    public bool autoDrive;
    [HideInInspector]
    public float topSpeed = 160;
    [HideInInspector]
    public float nitro;
    protected float currentMaxSteerAngle = 30;

    public void SetEngineData(EngineData data)
    {
    }

    public void Steer(float steer)
    {
    }

    public override void Update()
    {
        base.Update();
    }

    public void AutoAddNitrol()
    {
    }

    public void showNitroFire(bool show)
    {
    }

    public virtual void Reset(Quaternion rotation, Vector3 position)
    {
    }
}
