/*
 * Drives a physics car built from a chassis body plus, for each wheel sprite, a separate wheel
 * body and suspension body. FixData copies upgrade values from Main's current CarData. StupCar
 * then attaches saw, gun and boost parts and calls CreatCar once to build the joint rig;
 * FixedUpdate does nothing until that build has happened. Each physics step turns tilt and the dir
 * throttle into hinge motors and torque, runs the boost, caps speed, sets engine sound and burns
 * fuel, all gated on GameRunCtrl's state. Mini-game mode skips the rig, makes the chassis
 * kinematic and does no driving.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class CarCtrl : MonoBehaviour {
    public string CarName = "mini";
    public float fuel = 60f;
    public float gasTime = 10f;
    public Vector2 cameraAnchor;
    public SawCtrl sawCtrl;
    public Transform sawPosition;
    public int sawLevel;

    public Transform gunPosition;
    public bool gunOpen;
    public GameObject gun;
    public int gunNumber;
    
    public float suspensionDis = 1f;
    public float frequency = 20f;
    public float dampingRatio;
    public float suspensionMass;
    
    public float wheelFriction = 100f;
    public float wheelMass;
    public float wheelBounciness = 0.5f;
    public int wheelLevel;

    public float moto = 30f;
    public float speed = -3000f;
    public float yOffet;
    public GameObject[] wheels;
    /// <summary>
    /// Only wheels flagged true are motor-driven. The list is indexed in step with suspensions, and
    /// its Count also feeds moveTorque.
    /// </summary>
    public List<bool> wheeluse = new List<bool>();
    /// <summary>
    /// This holds the collider radius per wheel level, used for tk2d wheels when it has an entry at
    /// wheelLevel.
    /// </summary>
    public List<float> wheelradiu = new List<float>();
    public float carTorque = 10f;

    public float maxSpeed;
    public int motoLevel;
    /// <summary>
    /// CreatCar fills this with each suspension's hinge to its wheel body, in the same order as
    /// wheels and wheelBodyList. These hinges carry the drive motors.
    /// </summary>
    public List<HingeJoint2D> suspensions;
    public List<GameObject> wheelBodyList;
    /// <summary>
    /// This is the throttle read by CtrlCar: 1 drives the wheels and 0 holds them at zero speed.
    /// Other values leave the motors as they are.
    /// </summary>
    public int dir;
    /// <summary>
    /// Fuel only burns while this is 1.
    /// </summary>
    public int gaspress;
    public int angledir;
    public bool boosCanUse;
    public bool boostOpen;
    public float boostTime = 10f;
    public float boostMaxSpeed = 10f;
    public float boostTorque;
    public float boostAddSpeed = 100f;
    public float pitchAddSpeed = 1f;
    public GameObject nos;
    public bool hitRoad;
    public float moveTorque;
    public int hitnumber;
    
    public AudioSource motoaudio;
    /// <summary>
    /// Set once CreatCar has built the rig, this keeps the rig from being built twice and gates
    /// FixedUpdate.
    /// </summary>
    bool hasCreat;
    bool isMiniGame;
	// Use this for initialization
	void Start () {
	}

    /// <summary>
    /// Locks every used wheel by switching its hinge motor on with a very large torque limit and a
    /// target speed of zero.
    /// </summary>
    public void SetStop() {
        for (int i = 0; i < suspensions.Count; i++) {
            if (wheeluse[i]) {
                suspensions[i].useMotor = true;
                
                // JointMotor2D is a struct, so a copy is edited and then assigned back to the
                // hinge.
                JointMotor2D jm2d = suspensions[i].motor;
                
                jm2d.maxMotorTorque = 1000000000;
                
                jm2d.motorSpeed = 0;
                
                suspensions[i].motor = jm2d;
                
            }

        }
    }

    public void FixData() {
        CarData cd = Main.GetSingle().nowcarData;
        // Upgrades follow a first-plus-step pattern: firstgas 60, addgas 10 and level 2 give fuel
        // 80. gunNumber and boostTime are derived the same way.
        fuel = cd.firstgas + cd.addgas * cd.nowgasLevel;
        if (cd.weaponEquip)
        {
            // Equipped weapons give the weapon level plus one, and no weapon gives 0. StupCar maps
            // 0, 1 and 2 to the saw0, saw1 and saw2 prefabs.
            sawLevel = cd.nowweaponLevel + 1;
        }
        else
        {
            sawLevel = 0;
        }
        
        gunOpen = cd.gunEquip;
        gunNumber = cd.firstGun + cd.nowgunLevel * cd.addGun;
        
        
        moto = cd.engineLevelData[cd.nowengineLevel];
        motoLevel = cd.nowengineLevel;
        boosCanUse = cd.boostEquip;
        boostTime = cd.firstTime + cd.addTime * cd.nowboostLevel;
        wheelFriction = cd.wheelLevelData[cd.nowwheelLevel];
        wheelLevel = Main.GetSingle().nowcarData.nowwheelLevel;
        maxSpeed = Main.GetSingle().nowcarData.gearboxLevelData[Main.GetSingle().nowcarData.nowgearboxLevel];

        // Wheel levels 0, 1 and 2 replace the table's friction with 2, 3 and 5. Higher levels keep
        // the wheelLevelData value.
        if (Main.GetSingle().nowcarData.nowwheelLevel == 0)
        {
            wheelFriction = 2f;
        }

        if (Main.GetSingle().nowcarData.nowwheelLevel == 1)
        {
            wheelFriction = 3f;
        }

        if (Main.GetSingle().nowcarData.nowwheelLevel == 2)
        {
            wheelFriction = 5f;
        }
    }

    /// <summary>
    /// Expects wheelLevel, sawLevel, gunOpen and boosCanUse to be set first, normally by FixData.
    /// Wheel sprite names are "wheel" plus level+1, so level 0 uses "wheel1".
    /// </summary>
    public void StupCar(bool isminigame = false) {
        
        for (int i = 0; i < wheels.Length; i++)
        {
            wheels[i].GetComponent<tk2dSprite>().SetSprite("wheel" + (wheelLevel + 1));
        }
        
        if (!hasCreat)
        {
            CreatCar(isminigame);
        }


        if (sawCtrl == null)
        {
            // Only saw levels 0 to 2 load a prefab, from Resources under "Car/<CarName>/". The
            // level 0 saw is not kept in sawCtrl.
            if (sawLevel == 0)
            {
                GameObject sawb = ((GameObject)Instantiate(Resources.Load("Car/" + CarName + "/saw0")));

                // The prefab's spawn position is read before parenting and reused as its local
                // position, so the prefab's own position acts as an offset from the car.
                Vector3 savetp = sawb.transform.position;
                
                sawb.transform.parent = this.transform;

                sawb.transform.localScale = new Vector3(1f, 1f, 1f);

                sawb.transform.localPosition = savetp;
            }

            if (sawLevel == 1)
            {
                sawCtrl = ((GameObject)Instantiate(Resources.Load("Car/" + CarName + "/saw1"))).GetComponent<SawCtrl>();

                Vector3 savetp = sawCtrl.transform.position;
                
                sawCtrl.gameObject.transform.parent = this.transform;
                
                sawCtrl.transform.localScale = new Vector3(1f, 1f, 1f);
                
                sawCtrl.transform.localPosition = savetp;
            }

            if (sawLevel == 2)
            {
                sawCtrl = ((GameObject)Instantiate(Resources.Load("Car/" + CarName + "/saw2"))).GetComponent<SawCtrl>();

                Vector3 savetp = sawCtrl.transform.position;
                
                sawCtrl.gameObject.transform.parent = this.transform;
                
                sawCtrl.transform.localScale = new Vector3(1f, 1f, 1f);
                
                sawCtrl.transform.localPosition = savetp;
            }

        }
        
        if (gun == null && gunOpen)
        {
            gun = ((GameObject)Instantiate(Resources.Load("Car/" + CarName + "/gun")));
            Vector3 savetempos = gun.transform.position;
            gun.transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, 1f);
            gun.transform.parent = this.transform;
            gun.transform.localPosition = savetempos;
            // In mini-game mode the gun keeps its model but loses any GunCtrl or GunCtrl2
            // component.
            if (isminigame)
            {
                if (gun.GetComponent<GunCtrl>())
                {
                    Destroy(gun.GetComponent<GunCtrl>());
                }

                if (gun.GetComponent<GunCtrl2>())
                {
                    Destroy(gun.GetComponent<GunCtrl2>());
                }
                
                
            }
        }
        

        if (nos == null && boosCanUse)
        {
            nos = ((GameObject)Instantiate(Resources.Load("Car/" + CarName + "/nos")));

            Vector3 savetempos = nos.transform.position;
            nos.transform.parent = this.transform;

            nos.transform.localPosition = savetempos;
            nos.transform.localScale = new Vector3(1f, 1f, 1f);
        }

        // The tilt-correction torque grows with the number of wheel flags: moto 30 with two flags
        // gives -(30*2 + 30) = -90.
        moveTorque = -(moto * wheeluse.Count + moto);

        // Engine audio starts silent, and MotoSoundCtrl sets the real volume each physics step.
        motoaudio.Play();
        motoaudio.volume = 0;

        if (isminigame)
        {
            isMiniGame = true;
            // A kinematic chassis ignores forces, and FixedUpdate returns early in this mode
            // anyway.
            rigidbody2D.isKinematic = true;
        }
    }

    /// <summary>
    /// Creates a root "Car" object. In mini-game mode it stops there and leaves hasCreat false.
    /// Otherwise the chassis becomes a child of the root, and all wheels share one physics
    /// material.
    /// </summary>
    public void CreatCar(bool ismini = false) {
        GameObject car = new GameObject();
        
        car.name = "Car";
        
        if (ismini)
        {
            return;
        }
        
        transform.parent = car.transform;
        
        PhysicsMaterial2D pm = new PhysicsMaterial2D();
        
        pm.bounciness = wheelBounciness;
        
        pm.friction = wheelFriction;
        
        for (int i = 0; i < wheels.Length; i++) {
            // Each wheel gets its own physics body on layer 8, placed at the wheel sprite's
            // position, with a circle collider and a DecteWheelHitRoad component.
            GameObject wheelCollider = new GameObject();
            
            wheelCollider.layer = 8;
            
            wheelCollider.name = wheels[i].name + "collider";
            
            wheelCollider.AddComponent<DecteWheelHitRoad>();

            wheelCollider.AddComponent<Rigidbody2D>();
            
            wheelCollider.GetComponent<Rigidbody2D>().mass = wheelMass;
            
            wheelCollider.transform.position = wheels[i].transform.position;
            
            wheelCollider.transform.parent = car.transform;
            
            wheelCollider.AddComponent<CircleCollider2D>();
            
            wheelCollider.GetComponent<CircleCollider2D>().sharedMaterial = pm;
            
            wheelCollider.collider2D.enabled = false;
            
            wheelCollider.collider2D.enabled = true;

            wheelCollider.rigidbody2D.isKinematic = true;
            
            wheelCollider.transform.position = wheels[i].transform.position;
            
            wheelCollider.rigidbody2D.isKinematic = false;

            // For a SpriteRenderer, the radius is half the pixel width over 100 times the x scale,
            // so a 128-pixel sprite at scale 1 gives 0.64. For a tk2d sprite,
            // wheelradiu[wheelLevel] is used when present, else half the mesh width times the
            // scale. If both components exist, the tk2d value is kept.
            if (wheels[i].GetComponent<SpriteRenderer>())
            {
                wheelCollider.GetComponent<CircleCollider2D>().radius = wheels[i].GetComponent<SpriteRenderer>().sprite.rect.width / 100 / 2 * wheels[i].transform.localScale.x;
            }

            if (wheels[i].GetComponent<tk2dSprite>())
            {
                if (wheelradiu.Count > wheelLevel)
                {
                    wheelCollider.GetComponent<CircleCollider2D>().radius = wheelradiu[wheelLevel];
                }
                else
                {
                    wheelCollider.GetComponent<CircleCollider2D>().radius = wheels[i].GetComponent<MeshFilter>().mesh.bounds.size.x * wheels[i].transform.localScale.x / 2;
                }
                
            }

            // The suspension body hangs off the chassis by a spring at anchor (wheel local x,
            // yOffet) with rest length suspensionDis. A slider limits its travel to between
            // -suspensionDis and 0.
            GameObject suspension = new GameObject();
            
            suspension.layer = 8;
            
            suspension.transform.parent = car.transform;
            
            suspension.transform.position = wheels[i].transform.position;
            
            suspension.name = wheels[i].name + "suspension";
            
            suspension.AddComponent<Rigidbody2D>();
            
            suspension.rigidbody2D.mass = suspensionMass;
           
            suspension.rigidbody2D.gravityScale = 1f;
            
            suspension.AddComponent<SpringJoint2D>();
            
            suspension.GetComponent<SpringJoint2D>().connectedAnchor = new Vector2(wheels[i].transform.localPosition.x, yOffet);
                        
            suspension.GetComponent<SpringJoint2D>().distance = suspensionDis;
            
            suspension.GetComponent<SpringJoint2D>().connectedBody = rigidbody2D;
            
            suspension.GetComponent<SpringJoint2D>().frequency = frequency;
            
            suspension.GetComponent<SpringJoint2D>().dampingRatio = dampingRatio;
            
            suspension.GetComponent<SpringJoint2D>().collideConnected = true;
            
            suspension.AddComponent<SliderJoint2D>();
            
            suspension.GetComponent<SliderJoint2D>().collideConnected = true;
            
            suspension.GetComponent<SliderJoint2D>().connectedBody = rigidbody2D;
            
            suspension.GetComponent<SliderJoint2D>().connectedAnchor = new Vector2(wheels[i].transform.localPosition.x, yOffet);

            JointTranslationLimits2D limits = suspension.GetComponent<SliderJoint2D>().limits;
            
            limits.max = 0f;
            
            limits.min = -suspensionDis;
            
            suspension.GetComponent<SliderJoint2D>().limits = limits;

            suspension.GetComponent<SliderJoint2D>().useLimits = true;
            
            // This hinge links the suspension to the wheel body, and its motor is what CtrlCar and
            // SetStop drive.
            suspension.AddComponent<HingeJoint2D>();
            
            suspension.GetComponent<HingeJoint2D>().connectedBody = wheelCollider.rigidbody2D;

            // The visible wheel follows the wheel body through the wheel component and is then
            // reparented under the suspension.
            wheels[i].AddComponent<wheel>().Target = wheelCollider.transform;
            
            wheels[i].GetComponent<wheel>().maxDis = wheels[i].transform.localPosition.y + 1f - suspensionDis;
            
            // Entries are appended, so these lists must start empty for index i to match
            // wheels[i].
            suspensions.Add(suspension.GetComponent<HingeJoint2D>());
            
            wheelBodyList.Add(wheelCollider);
            
            wheels[i].transform.parent = suspension.transform;
        }

        hasCreat = true;
    }

    /// <summary>
    /// The ready state returns before any input is read, so the car is not driven until play
    /// starts.
    /// </summary>
    void CtrlCar () {
        if (isMiniGame)
        {
            return;
        }
        
        // touch game
        if (Main.GetSingle().gameRunctrl.gameState == GameRunCtrl.ready)
        {
            return;
        }

        // Accelerometer x beyond ±0.1 sets angledir. Further down, 1 adds -carTorque and -1 adds
        // carTorque.
        if (Input.acceleration.x > 0.1)
        {
            angledir = 1;
        }
        else if (Input.acceleration.x < -0.1)
        {
            angledir = -1;
        }
        else
        {
            angledir = 0;
        }
        
        // Gravity is doubled while boosting and set back to 1 once the boost is off.
        if ((!boostOpen) && (rigidbody2D.gravityScale == 2))
        {
            rigidbody2D.gravityScale = 1;
        }

        // Boost burns boostTime in physics time and pushes the car only on even frames.
        if (boostOpen && Main.GetSingle().gameRunctrl.gameState == GameRunCtrl.run)
        {
            if (boostTime > 0)
            {
                rigidbody2D.gravityScale = 2;

                boostTime -= Time.deltaTime;

                if (Time.frameCount % 2 == 0)
                {
                    // tmp only serves the speed cap: y is clamped to x, and the velocity changes
                    // only if that clamped vector is longer than boostMaxSpeed. With a cap of 5,
                    // (3,8) becomes (3,3) of length 4.24 and is left alone. (6,8) becomes (6,6) of
                    // length 8.49, and the chassis is set to about (3.54,3.54).
                    Vector2 tmp = rigidbody2D.velocity;

                    if (tmp.y > tmp.x)
                    {
                        tmp.y = tmp.x;
                    }

                    if (tmp.magnitude > boostMaxSpeed)
                    {
                        rigidbody2D.velocity = tmp.normalized * boostMaxSpeed;
                    }

                    // 角度判断
                    if (transform.localRotation.eulerAngles.z < 180)
                    {
                        // 保持水平
                        if (transform.localRotation.eulerAngles.z > 0)
                        {
                            rigidbody2D.AddTorque(boostTorque);
                        }
                            
                    }
                    
                    // 添加速度在X方向
                    rigidbody2D.AddForce(transform.right * boostAddSpeed);
                    
                    // Wheel and suspension bodies get the same forward push and, when over the
                    // cap, the chassis's capped velocity. This relies on wheelBodyList and
                    // suspensions having one entry per wheel.
                    for (int i = 0; i < wheels.Length; i++)
                    {
                        wheelBodyList[i].rigidbody2D.AddForce(transform.right * boostAddSpeed);

                        if (tmp.magnitude > boostMaxSpeed)
                        {
                            wheelBodyList[i].rigidbody2D.velocity = tmp.normalized * boostMaxSpeed;
                        }
                            
                        
                        suspensions[i].gameObject.rigidbody2D.AddForce(transform.right * boostAddSpeed);

                        if (tmp.magnitude > boostMaxSpeed)
                        {
                            suspensions[i].rigidbody2D.velocity = tmp.normalized * boostMaxSpeed;
                        }
                    }

                    Debug.Log(transform.right);
                }
            }
            else
            {
                // Once boostTime runs out, the boost turns off and its "nos" sound fades over half
                // a second when sound is on.
                boostOpen = false;
                if (Main.GetSingle().isSoundOn)
                {
                    AudioController.Stop("nos", 0.5f);
                }
                
            }
        }

        // 角度控制
        if (angledir == 1)
        {
            rigidbody2D.AddTorque(-carTorque);
        }
        if (angledir == -1)
        {
            rigidbody2D.AddTorque(carTorque);
        }
        
        // 游戏没有在运行
        if (Main.GetSingle().gameRunctrl.gameState != GameRunCtrl.run)
        {
            // In any non-run state other than ready, used wheels are braked at zero speed with
            // moto as the torque limit. dir is then reset to 0 before returning, so throttle is
            // ignored.
            for (int i = 0; i < suspensions.Count; i++)
            {
                if (wheeluse[i])
                {
                    suspensions[i].useMotor = true;
                    
                    JointMotor2D jm2d = suspensions[i].motor;
                    
                    jm2d.maxMotorTorque = moto;
                    
                    jm2d.motorSpeed = 0;
                    
                    suspensions[i].motor = jm2d;
                    
                }
                    
            }

            if (Main.GetSingle().gameRunctrl.gameState == GameRunCtrl.win)
            {

                // On a win, the wheel bodies also get a huge angular drag so they stop turning.
                for (int i = 0; i < suspensions.Count; i++)
                {
                    if (wheeluse[i])
                    {
                        wheelBodyList[i].rigidbody2D.angularDrag = 10000000;
                    }
                }
            }

            dir = 0;
            
            return;
        }
        
        // 油门方向控制
        if (dir == 1)
        {
            for(int i = 0; i < suspensions.Count; i++)
            {
                if (wheeluse[i])
                {
                    suspensions[i].useMotor = true;
                    
                    JointMotor2D jm2d = suspensions[i].motor;
                    
                    jm2d.maxMotorTorque = moto;
                    
                    // The motor speed is negative whatever the sign of speed: the default -3000
                    // and a value of 3000 both give -3000.
                    jm2d.motorSpeed = -Mathf.Abs(speed);
                    
                    suspensions[i].motor = jm2d;
                    
                }

            }
        }
        
        // With dir 0 the wheels are braked: the motors target zero speed with moto as the torque
        // limit.
        if (dir == 0)
        {
            for(int i = 0; i < suspensions.Count; i++)
            {
                if (wheeluse[i])
                {
                    suspensions[i].useMotor = true;
                    
                    JointMotor2D jm2d = suspensions[i].motor;
                    
                    jm2d.maxMotorTorque = moto;
                    
                    jm2d.motorSpeed = 0;
                    
                    suspensions[i].motor = jm2d;
                    
                }

            }
        }
        
        // 角度判断
        if (transform.localRotation.eulerAngles.z < 180)
        {
            // 保持水平
            if (transform.localRotation.eulerAngles.z > 0 && dir == 1)
            {
                // A z angle between 0 and 180 means the chassis is turned counterclockwise.
                // moveTorque is negative, so while driving it turns the chassis back clockwise.
                rigidbody2D.AddTorque(moveTorque);
            }
        }
    }

    /// <summary>
    /// Volume follows the sound setting every step. Pitch climbs at pitchAddSpeed per second while
    /// dir is nonzero, up to 1.1 + 0.1 * motoLevel (1.3 at level 2), and falls to a floor of 0 when
    /// idle.
    /// </summary>
    void MotoSoundCtrl()
    {
        if (Main.GetSingle().isSoundOn)
        {
            motoaudio.volume = 0.6f;
        }
        else
        {
            motoaudio.volume = 0f;
        }
        

        if (dir != 0)
        {
            // start
            motoaudio.pitch += pitchAddSpeed * Time.deltaTime;
            
            if (motoaudio.pitch > 1.1f + motoLevel * 0.1f)
            {
                motoaudio.pitch = 1.1f + motoLevel * 0.1f;
            }
        }
        else
        {
            motoaudio.pitch -= pitchAddSpeed * Time.deltaTime;
            
            if (motoaudio.pitch < 0)
            {
                motoaudio.pitch = 0;
            }
        }
    }

    /// <summary>
    /// Fuel drops by one per second of physics time while running with gas pressed. The last step
    /// can push it slightly below zero: 0.01 minus a 0.02 step gives -0.01.
    /// </summary>
    void fuelCtrl()
    {
        if (Main.GetSingle().gameRunctrl.gameState == GameRunCtrl.run && fuel > 0 && gaspress == 1)
        {
            fuel -= Time.deltaTime;

        }
    }



    /// <summary>
    /// CtrlCar sets motors and boost first. The normal cap then applies only when not boosting,
    /// since the boost branch caps with boostMaxSpeed instead. With maxSpeed 10, a velocity of
    /// (8,8), length 11.3, is scaled to about (7.07,7.07).
    /// </summary>
    void FixedUpdate () {
        if (isMiniGame)
        {
            return;
        }
        
        if (!hasCreat)
        {
            return;
        }

        CtrlCar();

        if (!boostOpen)
        {
            if (rigidbody2D.velocity.magnitude > maxSpeed)
            {
                rigidbody2D.velocity = rigidbody2D.velocity.normalized * maxSpeed;
            }
        }
        
        MotoSoundCtrl();

        fuelCtrl();
    }


}
