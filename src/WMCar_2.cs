using UnityEngine;

public class WMCar_2 : WMCar_1
{
    //slowing (m/s²) by brake, handbrake, no throttle and drift
    private const float BRAKE_DECELERATION = 12;
    private const float HANDBRAKE_DECELERATION = 18;
    private const float FREE_DECELERATION = 3;
    private const float DRIFT_DECELERATION = 4;
    //most sideways acceleration (m/s²) the tyres give in a turn; more in a drift, so it turns sharper
    private const float GRIP = 20;
    private const float DRIFT_GRIP = 30;
    //largest angle (degrees) between the body and the way it moves in a drift, and its change per second
    private const float DRIFT_MAX_ANGLE = 40;
    private const float DRIFT_ANGLE_SPEED = 80;
    //nitro: most held, refill per second, burn per second, acceleration ratio while firing
    protected const float NITRO_MAX = 31;
    private const float NITRO_ADD_SPEED = 1;
    private const float NITRO_BURN_SPEED = 10;
    private const float NITRO_ACCELERATION_RATIO = 3;

    [HideInInspector]
    public bool autoDrive;
    [HideInInspector]
    public float topSpeed = 160;
    [HideInInspector]
    public float nitro;
    protected float currentMaxSteerAngle = 30;
    private float acceleration = 6;

    public void SetEngineData(EngineData data)
    {
        topSpeed = data.topSpeed;
        acceleration = data.acceleration;
        currentMaxSteerAngle = data.maxSteerAngle;
    }

    public void Steer(float steer)
    {
        carSteer = Mathf.Clamp(steer, -1, 1);
        steerAngle = carSteer * currentMaxSteerAngle;
    }

    public override void Update()
    {
        base.Update();
        CalculateState();

        float deltaTime = Time.deltaTime;
        driftRestartTimeCounter += deltaTime;

        // Firing burns the nitro; when it is gone the flames go out.
        if (carNitro)
        {
            nitro -= NITRO_BURN_SPEED * deltaTime;
            if (nitro <= 0)
            {
                nitro = 0;
                carNitro = false;
                showNitroFire(false);
            }
        }

        if (driftState)
        {
            float angle = carSteer * DRIFT_MAX_ANGLE;
            float step = DRIFT_ANGLE_SPEED * deltaTime;
            driftAngle = Mathf.Clamp(angle, driftAngle - step, driftAngle + step);
        }
        else
        {
            driftAngle = 0;
        }

        // In the air the car keeps its velocity.
        if (!canDrive && !canSteer)
        {
            return;
        }

        float speed = carSpeedM;
        if (canDrive)
        {
            if (carThrottle > 0)
            {
                speed += acceleration * (carNitro ? NITRO_ACCELERATION_RATIO : 1) * carThrottle * deltaTime;
            }
            else
            {
                speed -= FREE_DECELERATION * deltaTime;
            }
        }
        if (driftState)
        {
            // A drift is held with the brake, so the brake only slides the car.
            speed -= DRIFT_DECELERATION * deltaTime;
        }
        else if (carBrake)
        {
            speed -= BRAKE_DECELERATION * deltaTime;
        }
        if (carHandBrake)
        {
            speed -= HANDBRAKE_DECELERATION * deltaTime;
        }
        // Off the road (roadMaterialRatio 0.5) the top speed is halved.
        speed = Mathf.Clamp(speed, 0, topSpeed / 3.6f * roadMaterialRatio);

        // The car turns round the rear axle by its steer angle, as far as the tyres grip:
        // at 40 m/s a grip of 20 allows 0.5 rad/s.
        if (canSteer && speed > 0)
        {
            float turn = speed * steerAngle * Mathf.Deg2Rad / carLength;
            float grip = (driftState ? DRIFT_GRIP : GRIP) / speed;
            turn = Mathf.Clamp(turn, -grip, grip);
            carTransform.Rotate(0, turn * Mathf.Rad2Deg * deltaTime, 0);
        }

        // Drifting, the car points driftAngle further into the turn than it moves.
        carRigidbody.velocity = carTransform.rotation * (Quaternion.Euler(0, -driftAngle, 0) * Vector3.forward) * speed;
    }

    public void AutoAddNitrol()
    {
        if (!carNitro && nitro < NITRO_MAX)
        {
            nitro = Mathf.Clamp(nitro + NITRO_ADD_SPEED * Time.deltaTime, 0, NITRO_MAX);
        }
    }

    public void showNitroFire(bool show)
    {
        for (int i = 0; i < nitroEmitters.Length; i++)
        {
            if (nitroEmitters[i] != null)
            {
                nitroEmitters[i].SetActive(show);
            }
        }
    }

    public virtual void Reset(Quaternion rotation, Vector3 position)
    {
        carRigidbody.isKinematic = true;
        carTransform.position = position;
        carTransform.rotation = rotation;
        carRigidbody.isKinematic = false;
        carRigidbody.velocity = Vector3.zero;
        carRigidbody.angularVelocity = Vector3.zero;

        Steer(0);
        accelKey = false;
        carThrottle = 0;
        throttleInput = 0;
        carBrake = false;
        carHandBrake = false;
        carNitro = false;
        nitro = 0;
        showNitroFire(false);
        driftState = false;
        driftAngle = 0;
        driftRestartTimeCounter = 0;
    }
}
