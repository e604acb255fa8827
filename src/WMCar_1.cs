/*
 * Builds and animates a physical car. Awake adds a Rigidbody, finds the wheel and nitro-mount
 * children by name, gives each wheel a WheelCollider and a steer-column parent, and destroys any
 * child named Light. While not paused, Update animates the wheel meshes: ground hits feed wheel
 * velocities, a road-material slowdown ratio, and skid marks and smoke while drifting, and the
 * front wheels are turned by steerAngle. CalculateState derives speed and grounding flags from the
 * rigidbody and wheels. StartDrift and StopDrift switch drift state and raise OnDriftStateChanged.
 */
using UnityEngine;

public class WMCar_1 : MonoBehaviour
{
    //Car object names
    private const string NAME_CenterOfMass = "CenterOfMass";
    /// <summary>
    /// Child names looked up in Awake. All four wheel names must be present, because Awake reads
    /// every wheel slot's steerColumn when it finishes.
    /// </summary>
    private const string NAME_WheelFL = "WheelFL";
    private const string NAME_WheelFR = "WheelFR";
    private const string NAME_WheelRL = "WheelRL";
    private const string NAME_WheelRR = "WheelRR";
    private const string NAME_Collider = "Collider";
    private const string NAME_Nitro1 = "Nitro1";
    private const string NAME_Nitro2 = "Nitro2";

    //车轮数组下标
    private const int INDEX_WheelFL = 0;
    /// <summary>
    /// Wheel slots: 0 and 1 are front and 2 and 3 are rear; CalculateState loops over exactly these
    /// four.
    /// </summary>
    private const int INDEX_WheelFR = 1;
    private const int INDEX_WheelRL = 2;
    private const int INDEX_WheelRR = 3;

    //Suspension
    private const float suspensionRange = 0.02f;
    /// <summary>
    /// Applied to every WheelCollider in SetupWheel, with the spring chosen by front or rear; the
    /// front and rear springs are equal.
    /// </summary>
    private const float suspensionDamper = 200000000;
    private const float suspensionSpringFront = 2000000;
    private const float suspensionSpringRear = 2000000;

    [HideInInspector]
    public SoundController sound;


    [HideInInspector]
    public Skidmarks skidmarks;
    [HideInInspector]
    public ParticleEmitter skidSmoke;
    [HideInInspector]
    public ParticleEmitter crashEmitter;   //炸弹爆炸
    [HideInInspector]
    public GameObject ringsEmiiter;   //喷气优化的效果
    [HideInInspector]
    public Transform carTransform;
    [HideInInspector]
    public Rigidbody carRigidbody;
    [HideInInspector]
    public GameObject carObject;
    [HideInInspector]
    public GameObject[] nitroEmitters = new GameObject[2];   //定义2个尾气喷气
    [HideInInspector]
    public Transform[] nitroTransforms = new Transform[2];

    /// <summary>
    /// One friction curve used as both forward and sideways friction on every wheel, so
    /// SetupWheelFrictionCurve must run before SetupWheel.
    /// </summary>
    protected WheelFrictionCurve wfc;   //车轮的位置变化，滑行等
    /// <summary>
    /// Measured from the first wheel set up and reused for every wheel and for the rolling
    /// animation.
    /// </summary>
    private float wheelRadius;

    /// <summary>
    /// Filled in Awake by child name, in the order FL, FR, RL, RR.
    /// </summary>
    protected Wheel[] wheels = new Wheel[4];   //轮子数组

    [HideInInspector]
    public float carThrottle;
    [HideInInspector]
    public float carSteer;
    [HideInInspector]
    public bool carBrake;
    [HideInInspector]
    public bool carHandBrake;   
    [HideInInspector]
    public float throttleInput;
    [HideInInspector]
    public bool carNitro;
    [HideInInspector]
    public bool accelKey;    //这个在哪里被点击记录的                       
    /// <summary>
    /// Degrees applied to the front wheel meshes; while drifting they are drawn at -2 times this
    /// value.
    /// </summary>
    protected float steerAngle;
    /// <summary>
    /// Midpoints of the front and rear steer columns in car-local space, set at the end of Awake.
    /// </summary>
    protected Vector3 frontWheelCenter;
    protected Vector3 rearWheelCenter;
    protected float carLength = 2.1f;

    /// <summary>
    /// Set by OnPauseGame and cleared by OnResumeGame; Update skips the wheel animation while it is
    /// set.
    /// </summary>
    protected bool paused = false;

    /// <summary>
    /// Recomputed by CalculateState. canDrive means some rear wheel is grounded, canSteer means
    /// some front wheel is, and isGrounded requires all four.
    /// </summary>
    protected bool canSteer;
    protected bool canDrive;
    protected bool isGrounded;

    /// <summary>
    /// CalculateState sets this to the current time whenever any wheel touches the ground, and the
    /// crash checks measure airborne time from it.
    /// </summary>
    protected float noCrashTime;     //为什么叫no crashtime 呢？

    //目前看来需要用到的数据
    [HideInInspector]
    public Vector3 velocity;     //为矢量  
    [HideInInspector]
    public Vector3 relativeVelocity;   //为相对速度
    /// <summary>
    /// Metres per second times 3.6, so 25 m/s is 90 km/h.
    /// </summary>
    [HideInInspector]
    public float carSpeedKM;
    [HideInInspector]
    public float carSpeedM;    //4 个， velocity  是完全的速度 ，， speedKm  是公里速度, speedM 是秒速度

    /// <summary>
    /// Index of the wheel being processed in UpdateWheelGraphics, passed to OnWheelGrounded to
    /// select its skidmarkTime slot.
    /// </summary>
    private int wheelCount;

    /// <summary>
    /// StopDrift sets driftRestartTime and zeroes driftRestartTimeCounter, and StartDrift zeroes
    /// the counter too. driftNoSteerTime counts seconds of near-centre steer during a drift.
    /// </summary>
    protected bool driftState;	
    protected float driftAngle;	
    private float driftNoSteerTime;
    protected int driftStopReason;	
    protected float driftRestartTime;
    protected float driftRestartTimeCounter;   


    /// <summary>
    /// Hit buffer reused for every GetGroundHit call.
    /// </summary>
    private WheelHit wh;
    /// <summary>
    /// Per-wheel seconds since the last skid mark, which spaces marks about 0.02 seconds apart.
    /// </summary>
    private float[] skidmarkTime = new float[4];
    /// <summary>
    /// UpdateWheelGraphics resets roadMaterialRatio to 1 each frame and drops it to 0.5 when any
    /// grounded wheel touches layer 10.
    /// </summary>
    protected bool enableRoadMaterial = true;
    protected float roadMaterialRatio = 1;


    //车辆初始化
    public virtual void Awake()
    {
        carObject = gameObject;
        carTransform = transform;
        // The Rigidbody is added here, so all of its mass and angular settings come from
        // SetupCenterOfMass.
        carRigidbody = carObject.AddComponent<Rigidbody>();  //创建一个刚体
        SetupCenterOfMass();   //设置重心
        SetupWheelFrictionCurve();   //设置车轮的滑动角度

        Transform[] t = gameObject.GetComponentsInChildren<Transform>();
        // Starting at 1 skips the car's own transform, which GetComponentsInChildren returns
        // first.
        for (int i = 1; i < t.Length; i++)
        {
            switch (t[i].name)
            {
                case NAME_WheelFL:
                    wheels[INDEX_WheelFL] = SetupWheel(t[i], true);
                    break;
                case NAME_WheelFR:
                    wheels[INDEX_WheelFR] = SetupWheel(t[i], true);
                    break;
                case NAME_WheelRL:
                    wheels[INDEX_WheelRL] = SetupWheel(t[i], false);
                    break;
                case NAME_WheelRR:
                    wheels[INDEX_WheelRR] = SetupWheel(t[i], false);
                    break;
                case NAME_Nitro1:
                    nitroTransforms[0] = t[i];
                    nitroTransforms[0].localEulerAngles = new Vector3(0, 180f, 0);
                    break;
                case NAME_Nitro2:
                    nitroTransforms[1] = t[i];
                    nitroTransforms[1].localEulerAngles = new Vector3(0, 180f, 0);
                    break;
                default:
                    // Any other child whose name starts with Light is destroyed.
                    if (t[i].name.StartsWith("Light"))
                    {
                        Destroy(t[i].gameObject);
                    }
                    break;
            }
        }

        frontWheelCenter = (wheels[INDEX_WheelFL].steerColumn.localPosition + wheels[INDEX_WheelFR].steerColumn.localPosition) * 0.5f;
        rearWheelCenter = (wheels[INDEX_WheelRL].steerColumn.localPosition + wheels[INDEX_WheelRR].steerColumn.localPosition) * 0.5f;
    }

    public virtual void Update()
    {
        if (!paused)
        {
            UpdateWheelGraphics();   //轮子的动画，急刹车时形成弧形的转动

        }
    }

    //设置重心
    private void SetupCenterOfMass()
    {
        // 1500 kg with the centre of mass 2 units forward of the origin. maxAngularVelocity 0
        // clamps the body's angular speed to zero.
        carRigidbody.mass = 1500;
        carRigidbody.centerOfMass = new Vector3(0f, 0, 2);
        carRigidbody.maxAngularVelocity = 0;
        carRigidbody.angularDrag = 1;
    }

    //轮胎角度定义
    private void SetupWheelFrictionCurve()
    {
        // Grip rises to 2 at a slip of 1 and levels off at 1 from a slip of 2.
        wfc = new WheelFrictionCurve();
        wfc.extremumSlip = 1;
        wfc.extremumValue = 2;
        wfc.asymptoteSlip = 2;
        wfc.asymptoteValue = 1;
        wfc.stiffness = 1;
    }


    //设置轮子
    private Wheel SetupWheel(Transform wheelTransform, bool isFrontWheel)
    {
        // Creates a collider object at the wheel's pose, then a Steer Column object at the same
        // pose that becomes the mesh's parent. Steering turns the column, and rolling turns the
        // mesh inside it.
        GameObject collider = new GameObject(wheelTransform.name + " Collider");
        collider.layer = carObject.layer;   //获取车辆的layer
        collider.transform.parent = transform;
        collider.transform.position = wheelTransform.position;
        collider.transform.rotation = wheelTransform.rotation;

        WheelCollider wheelCollider = collider.AddComponent(typeof(WheelCollider)) as WheelCollider;
        wheelCollider.suspensionDistance = suspensionRange;    //悬挂范围
        JointSpring spring = wheelCollider.suspensionSpring;
        spring.spring = isFrontWheel ? suspensionSpringFront : suspensionSpringRear;
        spring.damper = suspensionDamper;
        wheelCollider.suspensionSpring = spring;


        Wheel wheel = new Wheel();
        wheel.collider = wheelCollider;


        //以下为设置轮子样式.

        wheelCollider.sidewaysFriction = wfc;
        wheelCollider.forwardFriction = wfc;

        wheel.wheelGraphic = wheelTransform;
        // The radius is half the renderer's bounds height of the first wheel; later wheels reuse
        // it.
        if (wheelRadius == 0)
        {
            wheelRadius = wheel.wheelGraphic.renderer.bounds.size.y / 2;
        }
        wheel.collider.radius = wheelRadius;
        wheel.driveWheel = !isFrontWheel; //后面的车轮为驱动轮子

        
        //创建轮子的 steer column
        collider = new GameObject(wheelTransform.name + " Steer Column");
        collider.layer = carObject.layer;
        collider.transform.position = wheelTransform.position;
        collider.transform.rotation = wheelTransform.rotation;
        collider.transform.parent = transform;
        wheelTransform.parent = collider.transform;
        wheel.steerColumn = collider.transform;


        return wheel;
    }


    //迭代每轮的动画转换
    public void UpdateWheelGraphics()
    {
        // wheelCount starts at -1 and is incremented before use, so inside the loop it matches the
        // array index 0 to 3.
        wheelCount = -1;
        roadMaterialRatio = 1;
        foreach (Wheel wheel in wheels)
        {
            wheelCount++;
            WheelCollider wheelCollider = wheel.collider;
            if (wheelCollider.GetGroundHit(out wh))
            {
                wheel.wheelVelo = rigidbody.GetPointVelocity(wh.point);
                wheel.groundSpeed = carTransform.InverseTransformDirection(wheel.wheelVelo);
                if (enableRoadMaterial && roadMaterialRatio == 1 && wh.collider.gameObject.layer == 10)   //如果不在哪条路上，减速
                {
                    roadMaterialRatio = 0.5f;
                }
                OnWheelGrounded(wheel, wheelCount, ref wh);
            }
            else   //车轮未触地面，全部设置为90%
            {
                // An airborne wheel keeps its last velocity, decaying by 10% per frame, so the
                // mesh's spin slows instead of stopping at once.
                wheel.wheelVelo *= 0.9f;
                wheel.groundSpeed *= 0.9f;
            }

            //车轮的角度转换
            if (!wheel.driveWheel)
            {
                // Non-drive wheels are the front ones. While drifting they are drawn turned the
                // other way and twice as far, so 15 becomes -30.
                SteerTireGraphic(wheel.steerColumn, driftState ? -2 * steerAngle : steerAngle);
            }

            //车轮的滚动
            RotateTireGraphic(wheel.wheelGraphic, wheel.groundSpeed);
        }
    }

    //绕着X轴旋转，根据时间旋转
    private void RotateTireGraphic(Transform tireGraphic, Vector3 relativeVelocity)
    {
        // Degrees per frame are forward speed over radius in radians, converted. At 10 m/s with
        // radius 0.5 that is about 1146 degrees per second.
        tireGraphic.Rotate(relativeVelocity.z / wheelRadius * Mathf.Rad2Deg * Time.deltaTime, 0f, 0f);
    }

    //轮子的转换  直接到角度指标
    private void SteerTireGraphic(Transform steerColumn, float degree)
    {
        Vector3 angles = steerColumn.localEulerAngles;
        angles.y = degree;
        steerColumn.localEulerAngles = angles;
    }


     /// <summary>
     /// 开始DRIFT
     /// </summary>
    protected void StartDrift()
    {
        
        // A second call while drifting changes nothing and raises no event. Entering a drift
        // zeroes the restart counter and the no-steer timer.
        if (driftState)
        {
            return;
        }

        //进入DRIFT
        driftState = true;
        driftRestartTimeCounter = driftNoSteerTime = 0;
        OnDriftStateChanged();
    }

    protected void UpdateDriftNoSteerTime(float steer)
    {
        // Steer within ±0.1 counts as no steer. Once that has lasted longer than
        // RaceConst.DRIFT_STOP_NOSTEERTIME, the drift ends with reason 0 and a 1-second restart
        // time, and any steer outside the band zeroes the timer.
        if (steer > -0.1f && steer < 0.1f)
        {
            if (driftNoSteerTime > RaceConst.DRIFT_STOP_NOSTEERTIME)
            {
                StopDrift(1, 0);
            }
            else
            {
                driftNoSteerTime += Time.deltaTime;
            }
        }
        else
        {
            driftNoSteerTime = 0;
        }
    }

    /// <summary>
    /// reason goes to driftStopReason: 0 comes from UpdateDriftNoSteerTime and 1 from a new brake
    /// press in CalculateRoute. A call when not drifting does nothing.
    /// </summary>
    protected void StopDrift(float restartTime, int reason)
    {
        if (!driftState)
        {
            return;
        }
        //退出DRIFT
        driftState = false;
        driftStopReason = reason;
        driftRestartTime = restartTime;//为什么是这个，有什么含义吗？？
        driftRestartTimeCounter = 0;
        driftNoSteerTime = 0;
        OnDriftStateChanged();
    }

    protected virtual void OnDriftStateChanged()
    {
    }

    /// <summary>
    /// Outside a drift, or without skid marks, the wheel's mark chain is cleared and the skid sound
    /// stops. While drifting, each grounded wheel adds a mark linked to its previous one and fills
    /// the gap since the last emit with grey puffs about 0.7 units apart; a distance of 2.1 gives a
    /// step of 1/3. A wheel starting a new chain emits one white puff.
    /// </summary>
    protected void OnWheelGrounded(Wheel w, int wheelCount, ref WheelHit wh)
    {
        if (skidmarks == null || !driftState)
        {
            w.lastSkidmark = -1;
            if (sound != null)
            {
                sound.Skid(false, 0);
            }

            return;
        }

        // skidmarkTime is indexed by the wheel's slot, 0 to 3.
        if (skidmarkTime[wheelCount] < 0.02 && w.lastSkidmark != -1)
        {
            skidmarkTime[wheelCount] += Time.deltaTime;
        }
        else
        {
            skidmarkTime[wheelCount] = 0;
            if (w.lastSkidmark != -1)
            {
                float distance = Vector3.Distance(w.steerColumn.position, w.lastEmitPosition);
                float increaseStep = 0.7f / distance;
                for (float i = increaseStep; i <= 1; i += increaseStep)
                {
                    skidSmoke.Emit(Vector3.Lerp(w.lastEmitPosition, w.steerColumn.position, i), w.wheelVelo * 0.05f, skidSmoke.minSize, skidSmoke.minEnergy, Color.gray);
                }
            }
            else
            {
                skidSmoke.Emit(w.steerColumn.position, w.wheelVelo * 0.05f, skidSmoke.minSize, skidSmoke.minEnergy, Color.white);
            }

            if (sound != null)
            {
                sound.Skid(true, 1);
            }
            w.lastEmitPosition = w.steerColumn.position;
            w.lastSkidmark = skidmarks.AddSkidMark(wh.point, wh.normal, 1, w.lastSkidmark);
        }
    }

    /// <summary>
    /// isGrounded turns false as soon as any wheel is off the ground. When no wheel touches and the
    /// car is rising, its vertical velocity is zeroed, which stops it climbing further.
    /// </summary>
    protected virtual void CalculateState()
    {
        velocity = carRigidbody.velocity; //这个速度http://docs.unity3d.com/Documentation/ScriptReference/Rigidbody-velocity.html
        relativeVelocity = carTransform.InverseTransformDirection(velocity);//相对于车辆的速度矢量,可用于车辆向哪个方向行进
        carSpeedM = velocity.magnitude;
        carSpeedKM = carSpeedM * 3.6f;



        canDrive = false;
        canSteer = false;
        isGrounded = true;

        for (int i = 0; i < 4; i++)
        {
            if (wheels[i].collider.isGrounded)
            {
                if (wheels[i].driveWheel)   //前后车轮的判断
                {
                    canDrive = true;
                }
                else
                {
                    canSteer = true;
                }
            }
            else if (isGrounded)
            {
                isGrounded = false; //设置车辆未触地
            }
        }

        if (!canSteer && !canDrive && velocity.y > 0)
        {
            velocity.y = 0;
            carRigidbody.velocity = velocity;
        }

        if (canDrive || canSteer)
        {
            //记录开始过程中的时间
            noCrashTime = Time.time;
        }
    }

    /// <summary>
    /// LookRotation(forward) keeps the heading with world up, righting a rolled car. The car is
    /// then lifted by 0.5 and its motion stopped.
    /// </summary>
    public void FlipCar()
    {
        transform.rotation = Quaternion.LookRotation(transform.forward);
        transform.position += Vector3.up * 0.5f;
        rigidbody.velocity = Vector3.zero;
        rigidbody.angularVelocity = Vector3.zero;
    }

    public bool IsPaused()
    {
        return paused;
    }

    public virtual void OnPauseGame()
    {
        paused = true;
    }

    public virtual void OnResumeGame()
    {
        paused = false;
    }

    /// <summary>
    /// Per-wheel state; a lastSkidmark of -1 means no skid mark chain is in progress.
    /// </summary>
    public class Wheel
    {
        public WheelCollider collider;   //wheel 类保存轮子的设置信息
        public Transform steerColumn;
        public Transform wheelGraphic;
        public bool driveWheel;
        public Vector3 wheelVelo = Vector3.zero;
        public Vector3 groundSpeed;
        public int lastSkidmark = -1;
        public Vector3 lastEmitPosition = Vector3.zero;
    }
}
