/*
 * Runs one race car each frame. Update first checks for a crash or flip, and a car that was just
 * reset skips the rest of that frame. Otherwise it advances the lap timer, runs the base update
 * and AutoAddNitrol, and then calls CalculateDistance followed by CalculateRoute.
 * CalculateDistance moves a looped pair of waypoint indices along the track and writes progress,
 * reverse state and start-line crossings into the RaceRegister. CalculateRoute then reads
 * targetWpItem to turn player input or AI waypoint-following into steer, throttle, brake and
 * drift. Setup must run before Update, because it creates the register and binds the waypoints.
 */
using UnityEngine;

public class WMCar : WMCar_2
{
    /// <summary>
    /// Speed in km/h that an AI car must exceed, together with a smoothed steer beyond ±0.7, before
    /// UpdateCarControl puts it into drift.
    /// </summary>
    private const float DRIFT_SPEED_START = 70;

    //碰撞后允许继续移动的时间
    private const float NOCRASH_TIME = 2f;
    //速度小于 20km/h时，重置小车
    private const float NEEDRESET_SPEED = 20;
    //玩家小车开始后相当一段时间不允许重置
    private const float NEEDRESET_STARTTIME = 7f;

    /// <summary>
    /// Physics layers compared with the layer of a trigger collider in OnTriggerEnter, to tell
    /// nitro pickups from coins.
    /// </summary>
    private const int LAYER_NITRO = 12;
    private const int LAYER_COIN = 13;
    public const bool showNavDebugLines = true;
    public const bool enableSystemHelper = false;//是否打开对玩家的引导
    /// <summary>
    /// Cap on extra steer. In CalculateRoute the bearing ratio is clamped to [-1, 1] and scaled by
    /// this value, so the pull toward the target adds at most ±0.2 to the player's steer.
    /// </summary>
    private const float STEER_ADJUST_MAX = 0.2f;

    [HideInInspector]
    public int carId;
    /// <summary>
    /// Created anew in Setup and null until then, so Update and OnTriggerEnter both depend on Setup
    /// having run.
    /// </summary>
    [HideInInspector]
    public RaceRegister register;//注册车辆信息，主要是最快一圈，每圈时间，总时间等信息，

    /// <summary>
    /// Rank marker above the car. CreateVisualObjects sets it up only for autoDrive cars, and
    /// UpdateStandingPlane returns early while standingPlane is null.
    /// </summary>
    GameObject standingPlane;
    Material standingPlaneMaterial;
    Transform standingPlaneTransform;
    UISprite standingSprite;

    /// <summary>
    /// Read only on the player branch of CalculateRoute; AI cars never touch it.
    /// </summary>
    public UserControlInput userInput;//用户动控制器，手机时的触屏，PC时的键盘事件等

    protected RaceManager raceMgr; //race信息

    /// <summary>
    /// Waypoints in driving order, treated as a loop: indices wrap from waypointCount - 1 back to
    /// 0, and waypoints[0].distance serves as one lap length in CalculateDistance.
    /// </summary>
    protected WayPointItem[] waypoints;//路点,make it to gen by editor
    protected int waypointCount;
    /// <summary>
    /// Normally targetWaypoint is currentWaypoint + 1, wrapping to 0. For the player,
    /// CalculateDistance can also step the pair back by one.
    /// </summary>
    protected int currentWaypoint;//当前点
    protected int targetWaypoint;//目标点
    /// <summary>
    /// Car position in the local space of the back and target waypoints, refreshed each frame. Its
    /// z is the offset along that waypoint's forward axis, negative before the waypoint.
    /// </summary>
    protected Vector3 relativeBackWP;
    protected Vector3 relativeTargetWP;
    /// <summary>
    /// backWpItem is waypoints[currentWaypoint] and is also the pose a crashed car is reset to.
    /// targetWpItem is waypoints[targetWaypoint], the point the car steers toward.
    /// </summary>
    protected WayPointItem backWpItem;//back怎么理解
    protected WayPointItem targetWpItem;//tartger 怎么理解
    /// <summary>
    /// Target in car space and its bearing in degrees, where 0 is straight ahead and positive is to
    /// the right. Atan2(x, z) on a local target of (10, 0, 10) gives 45.
    /// </summary>
    protected Vector3 localTarget;
    protected float targetAngle;

    /// <summary>
    /// Car position relative to waypoint 0 on the previous and current frame, used to detect
    /// start-line crossings. A z of 10000 marks that the car was away from waypoint 0.
    /// </summary>
    private Vector3 lastPosition;
    private Vector3 currentPosition;
    /// <summary>
    /// Dot product of the back waypoint's forward and the car's forward. Both are unit vectors, so
    /// this is the cosine of the heading difference, and a negative value means the car faces
    /// backwards.
    /// </summary>
    protected float cosAngle;
    protected Vector3 cosDirection;

    private float steerRatio = 1;   //MOVE
    /// <summary>
    /// Seconds the current crash condition has held without a break. It drops to 0 as soon as the
    /// condition clears.
    /// </summary>
    private float resetTime;          //防止长时间不出现撞墙的情况

    //below is TEMP member
    private float steerFirst;

    /// <summary>
    /// Countdown before NeedReset may report true. Reset and ManResetCar restart it at
    /// NEEDRESET_STARTTIME.
    /// </summary>
    private float needResetTime = NEEDRESET_STARTTIME;
    /// <summary>
    /// Seconds left to show the nitro pickup ring effect. Update counts it down and hides the
    /// effect at zero.
    /// </summary>
    private float nitroPartitleTime;

    /// <summary>
    /// Last rank drawn on the sprite. Starting at -1 makes the first UpdateStandingPlane call
    /// refresh the sprite, unless register.standing is also -1.
    /// </summary>
    [HideInInspector]
    public int standing = -1;

    /// <summary>
    /// Previous frame's brake state, so a drift ends only on the frame the brake is newly pressed,
    /// not while it is held.
    /// </summary>
    private bool lastCarBrake = false;

    public override void Update()
    {
        if (!paused) //paused ??why  paused
        {
            // CarCrashed returns true only after it has moved the car to its back waypoint.
            // Returning here skips the lap timer, base update and input for that frame.
            if (CarCrashed()) //如果车辆被碰,否则返回false ，，所以为什么这个不根据返回值不执行呢？why
            {
                return;
            }
            register.UpdateCurrentTime();
            base.Update();
            AutoAddNitrol();
            // Order matters here: CalculateDistance refreshes targetWpItem and the register's
            // reverse flag, and CalculateRoute reads both.
            CalculateDistance();//计算距离
            CalculateRoute();//计算路线，通过CalculateDistance 计算的距离
            // Timer started at 0.5 by PlayNitroEatParticle; the ring effect is hidden once it runs
            // out.
            if (nitroPartitleTime > 0)
            {
                nitroPartitleTime -= Time.deltaTime;
                if (nitroPartitleTime <= 0)
                {
                    StopNitroEatParticle();
                }
            }
        }
    }

    /// <summary>
    /// The player car takes over the shared sound controller and gets crash and skid emitters and
    /// the nitro ring effect. An AI car gets a rank marker instead. Both kinds get a nitro particle
    /// on each nitro mount point that exists.
    /// </summary>
    private void CreateVisualObjects()
    {
        GameObject go;
        if (!autoDrive)    //生成的声效
        {
            if (raceMgr.sound != null)
            {
                raceMgr.sound.car = this;
                sound = raceMgr.sound;
                // Parenting at zero local offset makes the shared sound source follow this car.
                raceMgr.sound.transform.parent = carTransform;
                raceMgr.sound.transform.localPosition = Vector3.zero;
            }
            go = (GameObject)Instantiate(raceMgr.crashEmitter);
            go.transform.parent = carTransform;
            go.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
            crashEmitter = go.GetComponent<ParticleEmitter>();

            go = (GameObject)Instantiate(raceMgr.hSkidMarks);
            skidmarks = go.GetComponent<Skidmarks>();
            skidSmoke = go.GetComponentInChildren<ParticleEmitter>();
            // The ring effect stays a child of the car; PlayNitroEatParticle moves it to each
            // pickup.
            ringsEmiiter = (GameObject)GameObject.Instantiate(raceMgr.nitroRings);
            ringsEmiiter.transform.parent = carTransform;
        }
        else
        {
            SetupStandingPlane((GameObject)Instantiate(raceMgr.racerStanding));
        }



        // Mount slots with no transform are skipped, which leaves the matching nitroEmitters entry
        // unset.
        int count = nitroTransforms.Length;

        for (int i = 0; i < count; i++)   //生成喷气的粒子
        {
            if (nitroTransforms[i] != null)
            {
                go = (GameObject)Instantiate(raceMgr.nitroParticle, nitroTransforms[i].position, nitroTransforms[i].rotation);
                go.transform.parent = nitroTransforms[i];
                nitroEmitters[i] = go;
            }
        }


    }

    /// <summary>
    /// Call once before the first Update. autoDrive is assigned before CreateVisualObjects because
    /// that method branches on it, and waypoints are bound before FindStartLocation reads them.
    /// </summary>
    public virtual void Setup(int id, RaceConfig.VehicleInfo info, RaceManager raceMgr, bool autoDrive)
    {
        carId = id;
        this.autoDrive = autoDrive;
        this.raceMgr = raceMgr;
        waypoints = raceMgr.WayPoints;
        waypointCount = waypoints.Length;

        register = new RaceRegister(info);
        // Engine data is applied only when the vehicle info carries it.
        if (info.engineData != null)
        {
            SetEngineData(info.engineData);
        }

        FindStartLocation();//找到启动位置

        CreateVisualObjects();//创建可视对象，，，在开始时放进去吗？why
    }

    /// <summary>
    /// After the base reset, this restores the start-of-race state: a new NeedReset grace period, a
    /// cleared register, the waypoint pair at 0 and 1, and the ring effect hidden.
    /// </summary>
    public override void Reset(Quaternion rotation, Vector3 position)
    {
        base.Reset(rotation, position);
        //下面是自定义的
        needResetTime = NEEDRESET_STARTTIME;
        register.Reset();
        FindStartLocation();
        StopNitroEatParticle();
    }

    /// <summary>
    /// The car is assumed to start between waypoints 0 and 1, so the pair is set to those indices
    /// rather than searched for. currentPosition at Vector3.back (z = -1) becomes lastPosition in
    /// the CalculateDistance call below. A car already at or past waypoint 0 therefore triggers
    /// CheckFinish(1) at once.
    /// </summary>
    private void FindStartLocation()
    {
        currentWaypoint = 0;    //0 ? why
        targetWaypoint = 1;  //1   why
        currentPosition = Vector3.back;
        // The airborne crash checks fire only once Time.time passes noCrashTime + NOCRASH_TIME.
        // Starting 3 seconds ahead delays them until a grounded wheel updates noCrashTime.
        noCrashTime = Time.time + 3f;   // noCrashTime?   3
        resetTime = 0;
        CalculateDistance();//计算距离
        OnTargetWaypointChanged();
    }

    /// <summary>
    /// AI cars go through UpdateCarControl. The player's keys are read, drift is started or ended,
    /// and a bounded pull toward the target waypoint is added to the steer unless the car is
    /// reversed. Throttle and brake handling below is shared by both.
    /// </summary>
    private void CalculateRoute()
    {
        if (autoDrive)
        {
            UpdateCarControl();
        }
        else
        {
            steerFirst = userInput.CarSteer;
            Steer(steerFirst);
            accelKey = userInput.AccelKey; //get 加速键的输入
            carBrake = userInput.BrakeKey;  //  刹车键的输入？

            if (!driftState)       //not drift
            {
                // A player drift starts only when braking above 50 km/h, once
                // driftRestartTimeCounter exceeds the delay set by StopDrift, and with steer
                // beyond ±0.5.
                if (carBrake && carSpeedKM > 50f)
                {
                    if (driftRestartTimeCounter > driftRestartTime)
                    {
                        if (carSteer < -0.5f || carSteer > 0.5f)        //MOVE drift
                        {
                            StartDrift();
                        }
                    }
                }
            }
            else
            {                            //drifting we are here
                // While drifting, holding the steer near centre too long ends the drift. A fresh
                // brake press ends it with a 1-second restart time and reason 1.
                UpdateDriftNoSteerTime(carSteer);
                if (carBrake && !lastCarBrake)
                {
                    StopDrift(1f, 1);
                }
            }
            lastCarBrake = carBrake;
            // The handbrake applies only with steer within ±0.5, so it never combines with a hard
            // turn.
            carHandBrake = userInput.HandBrake && carSteer > -0.5f && carSteer < 0.5f;

            if (!register.reverse)
            {
                // Example: a target 10 ahead and 10 to the right gives targetAngle 45. With a max
                // steer angle of 30, cs is 1.5, clamped to 1, so 0.2 is added to the steer.
                localTarget = carTransform.InverseTransformPoint(targetWpItem.t.position);
                targetAngle = Mathf.Atan2(localTarget.x, localTarget.z) * Mathf.Rad2Deg;
                float cs = targetAngle / currentMaxSteerAngle;
                if (cs > 1)
                    cs = 1;
                else if (cs < -1)
                    cs = -1;
                Steer(carSteer + cs * STEER_ADJUST_MAX);
            }
        }

        // Holding the accelerator sets full throttle at once. Releasing it decays throttle at 2
        // per second, so from 1 it reaches 0 in half a second. throttleInput instead rises at 1
        // per second while accelerating and falls at 1 per second while braking.
        if (accelKey)
        {
            carThrottle = 1;
            if (accelKey)
                throttleInput += Time.deltaTime;
        } //MOVE
        else
        {
            carThrottle -= Time.deltaTime * 2f;
        }

        carThrottle = Mathf.Clamp01(carThrottle);
        //======================================================================
        if (carBrake)
        {
            carThrottle = 0;
            if (carBrake)
                throttleInput -= Time.deltaTime;
        }
        else
        {
            driftAngle = 0;
        }

        throttleInput = Mathf.Clamp01(throttleInput);
    }

    /// <summary>
    ///        //USER THIS FUNCITON TO UPDATE
    ///       // 计算路线，通过targetWpItem ，，，将移动热点列表中的重点相加试下，然后处理下。。ai on
    /// </summary>
    protected virtual void UpdateCarControl()
    {
        // AI driving always holds the accelerator and steers toward the target waypoint's bearing.
        localTarget = carTransform.InverseTransformPoint(targetWpItem.t.position);
        targetAngle = Mathf.Atan2(localTarget.x, localTarget.z) * Mathf.Rad2Deg; 

        // If the target lies more than 80 degrees to either side, or the car is reversed, steering
        // and drift are cleared for this frame and the car runs straight with the accelerator
        // still on.
        accelKey = true;

        //为什么要比较target angle 。为什么是 80？？

        if (targetAngle > 80 || targetAngle < -80 || register.reverse)
        {
            //MOVE 这里是不是就是将自动转换为拐弯的步骤？？   how change
            driftState = false;
            driftAngle = 0;
            carHandBrake = false;
            carSteer = 0;
            return;
        }
        
        // Normalised steer: a targetAngle of 15 with a max steer angle of 30 gives 0.5. When it
        // points the opposite way to the current steer, the current steer drops to 0 first, so the
        // easing below starts from centre.
        float steer = targetAngle / currentMaxSteerAngle;
        if (steer * carSteer < 0)
        {
            //如果出现，车辆保持直行，但应该拐弯的情况，将carSteer 设置为0
            carSteer = 0;
        }

        // Lerp by Time.deltaTime eases toward the target steer instead of snapping; at 60 fps each
        // frame covers about 1/60 of the remaining gap.
        steer = Mathf.Lerp(carSteer, steer, Time.deltaTime);      //MOVE why use this? 关于这个的实际含义

        // Drift is cleared on every frame that fails this test, so an AI drift lasts only while
        // both the steer and speed conditions hold.
        if (Mathf.Abs(steer) > 0.7f && carSpeedKM > DRIFT_SPEED_START)
        {
            driftState = true;
            carHandBrake = true;//开始drift 
        }
        else
        {
            driftState = false;
            driftAngle = 0;
            carHandBrake = false;//结束drift
        }


        // Braking is cleared each frame, so the waypoint speed limits below alone decide it; a
        // limit of 0 or less disables its check. Example: HardBrakeSpeed 120 at 130 km/h sets the
        // handbrake.
        carBrake = false; //设置刹车键一定不能开启？为什么？


        if (targetWpItem.HardBrakeSpeed > 0 && carSpeedKM > targetWpItem.HardBrakeSpeed)
        {
            carHandBrake = true;  //当速度比这个高时，刹车
        }

        if (targetWpItem.SoftBrakeSpeed > 0 && carSpeedKM > targetWpItem.SoftBrakeSpeed)
        {
            carBrake = true; //当速度比这个高时，软刹车？why
        }

        Steer(steer);
    }

    /// <summary>
    /// Unless reversed, steerFirst grows by (1 - steerRatio) times itself, capped at
    /// ±STEER_ADJUST_MAX. The ratio is 0.5 when z is below -100, and 1.5 - |z|/100 when z is
    /// strictly between -100 and -50, so -75 gives 0.75. Otherwise it is 1, including z of exactly
    /// -100, and it is multiplied by cosAngle when the cross product's y has the same sign as the
    /// steer. Example: ratio 0.5 and steer 0.6 would add 0.3, capped to 0.2, giving 0.8.
    /// </summary>
    private void UpdateSteerRatio()
    {
        if (!register.reverse)
        {
            cosDirection = Vector3.Cross(targetWpItem.t.forward, carTransform.forward);//将两个向量产生一个第三个垂直的向量
            if (relativeTargetWP.z < -100)
            {
                steerRatio = 0.5f;
            }
            else if (relativeTargetWP.z > -100 && relativeTargetWP.z < -50)
            {
                steerRatio = 1.5f - Mathf.Abs(relativeTargetWP.z) / 100;
            }
            else
            {
                steerRatio = 1;
            }

            if (cosDirection.y * steerFirst > 0)
            {
                steerRatio *= cosAngle;
            }

            Debug.Log("UpdateSteerRatio: z:" + relativeTargetWP.z + ",carSteer:" + carSteer + ", steerFist:" + steerFirst + ", ratio:" + steerRatio + ",cos:" + cosAngle + ", dir:" + cosDirection);
            float steer = (1 - steerRatio) * steerFirst;
            if (Mathf.Abs(steer) > STEER_ADJUST_MAX)
            {
                steer = steer > 0 ? STEER_ADJUST_MAX : -STEER_ADJUST_MAX;
            }
            steerFirst += steer;
        }
    }

    /// <summary>
    /// Turning AI on caps topSpeed at 100. Turning it off restores the engine's top speed, which
    /// needs register.vehicle.engineData to be set.
    /// </summary>
    public void EnableAutoDrive(bool enable)
    {
        autoDrive = enable;
        topSpeed = enable ? 100 : register.vehicle.engineData.topSpeed;
    }

    /// <summary>
    /// dir is +1 for a forward start-line crossing and -1 for a backward one. Every car updates its
    /// register, but only the player's finish or new lap is reported to the race manager. Once the
    /// register is finished, crossings are ignored.
    /// </summary>
    private void CheckFinish(int dir)
    {
        if (register.finished)
        {
            return;
        }
        RaceRegister.LapStatus status = register.CheckFinished(dir);
        if (!autoDrive)
        {
            if (status == RaceRegister.LapStatus.Finished)
            {
                raceMgr.Finished();
            }
            else if (status == RaceRegister.LapStatus.NewLap)
            {
                raceMgr.NewLap(register.currentLap);
            }
        }
    }

    /// <summary>
    /// Called from FindStartLocation and each time CalculateDistance advances the waypoint pair;
    /// subclasses may override it.
    /// </summary>
    protected virtual void OnTargetWaypointChanged()
    {
    }

    /// <summary>
    /// 计算距离
    /// </summary>
    private void CalculateDistance()
    {
        // Places the car relative to the back and target waypoints and records progress and
        // reverse state. It advances the pair when the car is close enough to the target and
        // checks for start-line crossings near waypoint 0. For the player, it steps the pair back
        // when the car has driven backwards.
        backWpItem = waypoints[currentWaypoint];
        relativeBackWP = backWpItem.t.InverseTransformPoint(carTransform.position);
        targetWpItem = waypoints[targetWaypoint];
        relativeTargetWP = targetWpItem.t.InverseTransformPoint(carTransform.position);
    

        //为什么要这样判断？？？？？
        if (currentWaypoint == 0 && relativeBackWP.z < 0)
        {
            // Behind waypoint 0 the distance is measured from waypoint 0 and can be negative.
            // Elsewhere it is the target's stored distance plus the car's z offset, so 20 units
            // before a target at 300 gives 280.
            register.currentDistance = relativeBackWP.z + backWpItem.distance;
        }
        else
        {
            register.currentDistance = relativeTargetWP.z + targetWpItem.distance;
        }


        //判断cos 小于0,设置register.revser = true 
        cosAngle = Vector3.Dot(backWpItem.t.forward, carTransform.forward);
        // Facing more than 90 degrees away from the back waypoint's direction counts as reverse.
        register.reverse = cosAngle < 0;

        //为什么要计算左右两侧的不一样的路宽

        float wide = (relativeBackWP.x < 0) ? targetWpItem.LeftWide : targetWpItem.RightWide;

        //如果距离的 平方 比路宽的平方小，将currentWayPoint 设置为targetWayPoint
        if (relativeTargetWP.sqrMagnitude <= wide * wide)
        {
            // Reached when the car is within LeftWide or RightWide of the target, picked by which
            // side of the back waypoint it is on; a width of 8 means within 8 units. The pair then
            // moves forward, wrapping to 0, and the rest of this frame's work is skipped.
            currentWaypoint = targetWaypoint;
            if (++targetWaypoint >= waypointCount)
            {
                targetWaypoint = 0;
            }
            OnTargetWaypointChanged();
            return;
        }
        // Only while waypoint 0 is the back or target point is the position relative to waypoint 0
        // tracked; a change of sign in its z between frames counts as a crossing.
        if (currentWaypoint == 0 || targetWaypoint == 0)
        {
            lastPosition = currentPosition;//Vector3.back  = 0 ,0, -1
            if (currentWaypoint == 0)
            {
                currentPosition = relativeBackWP;
            }
            else
            {
                currentPosition = relativeTargetWP;
            }


            // A previous z of 10000 means the car has just come back near waypoint 0. The first
            // such frame only records a position and cannot count as a crossing.
            if (lastPosition.z != 10000)
            {
                if (lastPosition.z < 0 && currentPosition.z >= 0)
                {//一个在这点的上端。一个在下面，那就是过了起点。
                    CheckFinish(1);
                }
                else if (lastPosition.z >= 0 && currentPosition.z < 0)
                {
                    CheckFinish(-1);
                }
            }
        }
        else
        {
            currentPosition.z = 10000;
        }

        // Lap length times (currentLap + reachCounter), plus currentDistance. With lap length
        // 1000, lap 1, reachCounter 0 and currentDistance 250, this gives 1250. leftDistance
        // subtracts it from lap length times the configured number of circles.
        register.passDistance = waypoints[0].distance * (register.currentLap + register.reachCounter) + register.currentDistance;
        register.leftDistance = waypoints[0].distance * RaceManager.levelConfig.circles - register.passDistance;

        // Player only: the car is measured from the previous waypoint, adding that waypoint's
        // distance unless it is waypoint 0. If the result falls more than LeftWide or RightWide
        // short of the back waypoint's distance, the pair steps back one index with wrap.
        if (!autoDrive)
        {
            int last = currentWaypoint - 1;
            if (last < 0)
            {
                last = waypointCount - 1;
            }
            WayPointItem item = waypoints[last];  //根据 currentWayPoint 获取前一位置
            Vector3 pos = item.t.InverseTransformPoint(carTransform.position);
            if (last != 0)
            {
                pos.z += item.distance;
            }

            //如果往回开了，那么这个targetWayPoint 相应往后退
            if (pos.z < backWpItem.distance - ((pos.x < 0) ? backWpItem.LeftWide : backWpItem.RightWide))
            {
                targetWaypoint = currentWaypoint;
                if (--currentWaypoint < 0)
                {
                    currentWaypoint = waypointCount - 1;
                }
            }
        }
    }

    private void DeleteCalculateRoute()
    {
    }

    /// <summary>
    /// Classifies the car against the segment from waypoint current to the next one, with wrap. It
    /// returns 0 when the car's projection lies on the segment, 1 when it is past the next
    /// waypoint, and -1 otherwise, for example before current.
    /// </summary>
    private int FindLocation(int current)
    {
        int next = current + 1;
        if (next >= waypointCount)
        {
            next = 0;
        }
        Vector3 a = carTransform.position - waypoints[current].t.position;
        Vector3 b = carTransform.position - waypoints[next].t.position;
        Vector3 tmp = waypoints[next].t.position - waypoints[current].t.position;
        Vector3 c = -tmp;
        float dot1 = Vector3.Dot(a, tmp);
        float dot2 = Vector3.Dot(b, c);
        if (dot1 >= 0 && dot2 >= 0)
        {
            return 0;
        }
        else if (dot1 > 0 && dot2 < 0)
        {
            return 1;
        }

        return -1;
    }

    /// <summary>
    /// Returns true only on the frame in which the car was reset.
    /// </summary>
    private bool CarCrashed()
    {
        if (autoDrive)
        {
            return AiCrashed();
        }
        else
        {
            return ManCrashed();
        }
    }

    /// <summary>
    /// Euler angles run from 0 to 360, so the range 70 to 320 means tilted more than 70 degrees one
    /// way or more than 40 the other. Staying tilted for over NOCRASH_TIME, or being airborne past
    /// noCrashTime + NOCRASH_TIME, resets the car.
    /// </summary>
    private bool ManCrashed()
    {
        if ((carTransform.localEulerAngles.z > 70 && carTransform.localEulerAngles.z < 320) ||
            (carTransform.localEulerAngles.x > 70 && carTransform.localEulerAngles.x < 320))   //why it is 70
        {
            resetTime += Time.deltaTime;
        }
        else
        {
            resetTime = 0;
        }

        if ((!isGrounded && Time.time > noCrashTime + NOCRASH_TIME) || resetTime > NOCRASH_TIME)    //碰撞
        {
            ManResetCar();
            return true;
        }
        return false;
    }

    /// <summary>
    /// The countdown advances only when this is called. After it, the method is true for an
    /// unpaused player car that is rolling backwards or below NEEDRESET_SPEED. Example: 15 km/h
    /// with the countdown at 0 returns true.
    /// </summary>
    public bool NeedReset()
    {
        if (needResetTime > 0)
            needResetTime -= Time.deltaTime;

        return !paused && !autoDrive && (relativeVelocity.z < 0 || carSpeedKM < NEEDRESET_SPEED) && needResetTime <= 0;
    }

    //碰撞后重置车辆
    public void ManResetCar()
    {
        // Restarts the NeedReset grace period and sets noCrashTime to now, so the airborne check
        // waits NOCRASH_TIME again. isKinematic is on while the car is moved to the back
        // waypoint's pose, and velocity and spin are then zeroed.
        needResetTime = NEEDRESET_STARTTIME;
        carRigidbody.isKinematic = true;
        carTransform.position = backWpItem.t.position;
        carTransform.rotation = backWpItem.t.rotation;
        resetTime = 0;
        carRigidbody.isKinematic = false;
        carRigidbody.velocity = Vector3.zero;
        carRigidbody.angularVelocity = Vector3.zero;
        noCrashTime = Time.time;
    }

    /// <summary>
    /// AI reset time builds while the car is below 5 km/h or the target is more than 75 degrees off
    /// to either side. The rest follows the same rules as ManCrashed.
    /// </summary>
    private bool AiCrashed()
    {
        if (carSpeedKM < 5 || targetAngle < -75 || targetAngle > 75)
        {
            resetTime += Time.deltaTime;
        }
        else
        {
            resetTime = 0;
        }

        if ((!isGrounded && Time.time > noCrashTime + NOCRASH_TIME) || resetTime > NOCRASH_TIME)
        {
            AiResetCar();
            return true;
        }
        return false;
    }

    /// <summary>
    /// The same pose and motion reset as ManResetCar, except needResetTime is left alone; NeedReset
    /// is always false for AI cars.
    /// </summary>
    private void AiResetCar()
    {
        carRigidbody.isKinematic = true;    //.why ai reset always different with man reset?MOVE
        carTransform.position = backWpItem.t.position;
        carTransform.rotation = backWpItem.t.rotation;
        resetTime = 0;
        carRigidbody.isKinematic = false;
        carRigidbody.velocity = Vector3.zero;
        carRigidbody.angularVelocity = Vector3.zero;
        noCrashTime = Time.time;
    }

    /// <summary>
    /// 设置身边的小竞赛位置
    /// </summary>
    /// <param name="plane"></param>
    public void SetupStandingPlane(GameObject plane)
    {
        // Parents the marker to the car at STANDING_POS, 2.3 units above its origin, so it follows
        // the car.
        standingPlane = plane;
        standingPlaneTransform = plane.transform;
        standingSprite = plane.GetComponentInChildren<UISprite>();
        standingPlaneTransform.parent = carTransform;
        standingPlaneTransform.localPosition = STANDING_POS;
    }


    private static Vector3 STANDING_POS = new Vector3(0f, 2.3f, 0f);
    /// <summary>
    /// 更新在左侧显示的顺序
    /// </summary>
    /// <param name="position"></param>
    public void UpdateStandingPlane(Vector3 position)
    {
        // The marker turns to face position. The sprite name is rebuilt only when the rank
        // changes; ranks start at 0, so rank 0 selects num_speed_1.
        if (standingPlane == null) return;

        if (register.standing != standing)
        {
            standing = register.standing;
            standingSprite.spriteName = "num_speed_" + (standing + 1);
        }

        standingPlaneTransform.LookAt(position);
    }

    public virtual void OnRaceFinished()
    {
    }

    public bool RaceFinished
    {
        get { return register.finished; }
    }

    /// <summary>
    /// Places the ring effect 0.7 above the pickup and shows it for 0.5 seconds, after which Update
    /// hides it. It does nothing for a car whose ringsEmiiter is null, as CreateVisualObjects
    /// leaves it for AI cars.
    /// </summary>
    private void PlayNitroEatParticle(Transform t)
    {
        if (ringsEmiiter != null)
        {
            Vector3 pos = t.position;
            pos.y += 0.7f;
            ringsEmiiter.transform.position = pos;
            ringsEmiiter.SetActive(true);
            nitroPartitleTime = 0.5f;
        }
    }
    private void StopNitroEatParticle()
    {
        if (ringsEmiiter != null)
        {
            ringsEmiiter.SetActive(false);
            nitroPartitleTime = 0;
        }
    }

    //碰撞获得道具
    private void OnTriggerEnter(Collider other)
    {
        // A finished car collects nothing.
        if (register.finished)
        {
            return;
        }

        // Nitro is collected by every car. Coins count only for the player, so an AI car passing a
        // coin leaves it active.
        int layer = other.gameObject.layer;
        switch (layer)
        {
            case LAYER_NITRO:
                if (sound)
                {
                    sound.PlayToolSound(SoundController.SoundType.EAT_NITRO);
                }
                // Picking up nitro fills the tank, replacing the old amount rather than adding to it.
                nitro = NITRO_MAX;

                PlayNitroEatParticle(other.transform);


                //下面这两个地点怎么了解？？
                raceMgr.Resource.nitroPointContainer.Eat(other.gameObject);
                break;
            case LAYER_COIN:
                if (!autoDrive)
                {
                    if (sound)
                    {
                        sound.PlayToolSound(SoundController.SoundType.EAT_COIN);
                    }
                    register.coins++;
                    // The coin object is deactivated rather than destroyed.
                    other.gameObject.active = false;
                }
                break;
        }
    }

    public int CurrentWaypoint
    {
        get { return currentWaypoint; }
    }

    public int TargetWaypoint
    {
        get { return targetWaypoint; }
    }

    /// <summary>
    /// Ignored while nitro is already firing or less than 6 units remain. Otherwise the use is
    /// counted in the register, nitro is turned on, and its effects and sound start.
    /// </summary>
    public virtual void FireNitro()
    {
        if(carNitro || nitro < 6f)
        {
            return;
        }

        register.nitroFireCount++;

        carNitro = true;
        showNitroFire(true);//打开
        if (sound != null)
        {
            sound.PlayToolSound(SoundController.SoundType.FIRE_NITRO);
        }
    }
}
