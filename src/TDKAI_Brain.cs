/*
 * Drives one enemy each frame while its Health is alive. It picks a destination for the
 * NavMeshAgent: the current waypoint, the Target, the next child of waypointParent, or a random
 * NavMesh point. It then sets the aim, fire and crouch modes, turns the Player model, and writes
 * signed angles into public fields. Firing follows the animator's shooting state on layer 2 and
 * casts a ray from the weapon. On death it reports once to the mission handler, and five seconds
 * later it drops pickups and destroys itself. Alert switches the Target to the main player.
 */
using System.Collections.Generic;
using UnityEngine;
using Belderix;
using System;
using UnityEngine.AI;
using Belderix.Inventory;
using Belderix.Enum;

public class TDKAI_Brain : MonoBehaviour
{
    /// <summary>
    /// Current destination. It can equal Target (chasing), this transform (holding position while
    /// firing), a child of waypointParent, or null (free roam).
    /// </summary>
    public Transform waypoint;
    /// <summary>
    /// Object to chase and shoot at. Alert sets it to the main player.
    /// </summary>
    public Transform Target;
    Animator anim;
    AnimatorStateInfo stateInfo;
    [Header("Weapon Settings")]
    public Transform Gun;
    public Transform HandPosition;
    public bool GunIsRifle;
    NavMeshAgent Agent;
    public GameObject MuzzleFlash;
    /// <summary>
    /// Filled from MyWeapon.Damage just before each hit is applied.
    /// </summary>
    float damage;
    public GameObject hitEffect;
    public GameObject missEffect;
    public GameObject BrickEffect;
    public GameObject MetalEffect;
    public GameObject woodEffect;
    public GameObject waterEffect;
    public GameObject glassEffect;
    public GameObject dirtEffect;
    [Header("Controlled Values")]
    public Health health;
    /// <summary>
    /// Radius around the current position searched by Freeroam for a new random point.
    /// </summary>
    public float wanderRadius;
    /// <summary>
    /// Seconds between random destinations while free roaming.
    /// </summary>
    public float wanderTimer;
    [Header("Firing Setting")]
    public float AudioVolume = 1;
    public float hitEffectDestroyTime = 1.0f;
    public string hitEffectTag = "HitBox";
    public float missEffectDestroyTime = 1.0f;
    public float timeToDestroyAfterHitting = 0.5f;
    /// <summary>
    /// Stopping distance used while the waypoint is the Target, so the enemy halts this far from
    /// it.
    /// </summary>
    public float DistanceToTarget = 10.0f;
    public float DistanceToWaypoint = 2.0f;
    [Tooltip("The Movement Speed when walking")]
    public float walkSpeed = 2.0f;
    [Tooltip("The Movement Speed when running")]
    public float RunSpeed = 5.0f;
    [Tooltip("The turning Speed when moving")]
    public float turnSpeed = 5.0f;
    [Tooltip("The Ground Check transform placed in player settings GameObject")]
    public float ShootingRange = 40.0f;
    public float RunningRange = 20.0f;
    [Tooltip("The offset for Direction in 'X' Detection")]
    public float OffsetX;
    [Tooltip("The offset for Direction in 'Y' Detection")]
    public float OffsetY;
    [Tooltip("The offset for Direction in 'X' Detection")]
    public float OffsetXcrouch;
    [Tooltip("The offset for Direction in 'Y' Detection")]
    public float OffsetYcrouch;
    [Tooltip("The offset for Anlge in 'X' Detection")]
    public float OffsetXAngle;
    public bool canCover;
    [Header("Detection Values")]
    [Tooltip("The Movement Speed")]
    public float instantaneousSpeed; 
    /// <summary>
    /// Signed horizontal angle to the Target minus OffsetX (or OffsetXcrouch). Negative means the
    /// target lies to the model's left.
    /// </summary>
    public float Angle;
    public float AngleY;
    float turn;
    Vector3 cross;
    /// <summary>
    /// Signed angle between the model's facing and its movement heading, minus OffsetXAngle.
    /// </summary>
    public float Turn;
    float angle;
    Vector3 crossAngle;
    [Tooltip("Aim mode will allow strafe mode while looking in camera direction")]
    public bool aimMode;
    public bool crouchMode;
    public bool fireMode;
    float TurnY;
    Vector3 crossY;
    /// <summary>
    /// Point one second ahead along the agent's velocity, used as the movement heading.
    /// </summary>
    Vector3 newPos;
    float moveSpeed;
    Vector3 _position;
    Vector3 _direction;
    /// <summary>
    /// Seconds accumulated toward the next random destination in Freeroam.
    /// </summary>
    float timer;
    [Tooltip("Assign the player model you are using. Must be placed as a child of this GameObject")]
    public Transform Player;
    Vector3 current_pos;  // Current Position of the GameObejct
    Vector3 last_pos;     // Position of GameObejct in previous frame
    Vector3 MoveTarget;
    /// <summary>
    /// Taken from Gun in Start. It stays null when no Gun is assigned, which is why the firing code
    /// only runs inside the Gun check.
    /// </summary>
    WeaponInfo MyWeapon;
    /// <summary>
    /// Layers the firing raycast can hit.
    /// </summary>
    [SerializeField]private LayerMask hitMask;
    /// <summary>
    /// Keeps the kill report and the delayed OnDeath from being scheduled more than once.
    /// </summary>
    bool isDeathDone;

    [Header(".....WayPoint....")]
    public Transform waypointParent;
    [SerializeField] private float wayPointCoverTime = 5f;
    /// <summary>
    /// Child of waypointParent to visit next. SetWaypointIndex wraps it to 0 past the last child.
    /// </summary>
    [SerializeField] private int wayPointIndex;
    float coverTimer;

    [Header("......Alert......")]
    [Space]
    public bool IsAlert;
    /// <summary>
    /// Makes Alert take effect only on its first call.
    /// </summary>
    bool IsCalled;

    [SerializeField]
    [Space]
    [Header(".........PickUps......")]
    private PickUpItem itemsPrefab;
    [SerializeField] List<InventoryType> items;
    /// <summary>
    /// When true, ShowPickUpItems spawns nothing.
    /// </summary>
    bool IsAvailable;
    /// <summary>
    /// Player must carry the Animator, and GameController.Instance must exist. The weapon is told
    /// its user is the Player model, and the enemy registers with the mission handler so kills can
    /// be counted.
    /// </summary>
    void Start()
    {
        Agent = GetComponent<NavMeshAgent>();
        anim = Player.GetComponent<Animator>();
        if (Gun)
        {
            MyWeapon = Gun.GetComponent<WeaponInfo>();
            MyWeapon.GunUser = Player.gameObject;
        }
        Agent.enabled = true;
        if(GameController.Instance.missionHandler != null)
        {
            GameController.Instance.missionHandler.AddEnemy(this);
        }
    }
    void Update()
    {
        // UpdateBrain runs before UpdateDirection, so direction and rotation angle are worked out
        // a second time after movement for the same frame.
        UpdateBrain();
        UpdateDirection();
    }
    /// <summary>
    /// Reads Health through GetComponent rather than the cached health field. Both must refer to
    /// the same component for the two alive checks to agree.
    /// </summary>
    void UpdateDirection()
    {
        if (GetComponent<Health>().alive)
        {
            DetectDirection();
            DetectRotationAngle();
        }
    }
    /// <summary>
    /// Order matters here. ChangePosition updates waypoint before the angles are read.
    /// DetectTurnAngle and RotationFunc use the newPos computed at the end of the previous Update.
    /// AggresiveTasks sets fireMode before DetectArea turns it into crouchMode, so the rotation
    /// angles use the previous frame's crouch choice.
    /// </summary>
    void UpdateBrain()
    {
        if (health.alive)
        {
            // The destination is refreshed every frame, so a moving waypoint such as the player is
            // tracked continuously.
            if (waypoint != null)
            {
                MoveTarget = waypoint.position;
                Agent.SetDestination(MoveTarget);
                if (Target)
                {
                    if(waypoint == Target)
                        Agent.stoppingDistance = DistanceToTarget;
                    else
                        Agent.stoppingDistance = DistanceToWaypoint;
                }
                else
                    Agent.stoppingDistance = DistanceToWaypoint;
            }
            else if(Target != null)
            {
                // The destination itself is set on the next frame, through the waypoint branch
                // above.
                waypoint = Target;
            }
            else
            {
                // Reached every frame while both waypoint and Target are null, so Freeroam's timer
                // accumulates across frames.
                SetWayPoint();
            }

            ChangePosition();

            DetectRotationAngle();
            DetectRotationY();
            DetectTurnAngle();
            RotationFunc();
            DetectDirection();
            DetectSpeed();
            AggresiveTasks();
            SpeedChange();
            DetectArea();
        }
        else if (Player.GetComponent<Animator>().GetBool("Dead"))
        {
            if (!isDeathDone)
            {
                print("Robin Here");
                isDeathDone = true;
                // As in Start, a scene without a mission handler counts no kill.
                if (GameController.Instance.missionHandler != null)
                    GameController.Instance.missionHandler.EnemyKilled();
                Invoke("OnDeath",5);
            }
            // Called every frame while dead, so the agent stays halted until OnDeath removes the
            // object.
            Agent.Stop();
        }
    }
    /// <summary>
    /// Spawns the pickups before destroying the whole GameObject, so the pickup outlives the enemy.
    /// </summary>
    void OnDeath()
    {
        CancelInvoke("OnDeath");
        ShowPickUpItems();
        Destroy(gameObject);
    }
    void ChangePosition()
    {
        // Without a target, the enemy waits wayPointCoverTime seconds (5 by default) within 0.5
        // units past its stopping distance from its point before moving on.
        if(Target == null && !fireMode && Agent.remainingDistance < Agent.stoppingDistance + 0.5f)
        {
            coverTimer += Time.deltaTime;
            if(coverTimer >= wayPointCoverTime)
            {
                SetWayPoint();      
            }
        }
        else if(Target != null && waypoint != null && Target == waypoint && Agent.hasPath && fireMode)
        {
            // While firing at a chased target, the waypoint becomes this transform. The
            // destination then equals the current position, so the enemy holds still and shoots.
            waypoint = transform;
        }
        else if(Target != null && waypoint == transform && !fireMode)
        {
            // Out of shooting range again, it goes back to chasing the player.
            waypoint = Target;
        }
    }
    /// <summary>
    /// Example with three children and wayPointIndex 2: child 2 becomes the waypoint, the index
    /// becomes 3, and SetWaypointIndex wraps it to 0. Without waypointParent it falls back to
    /// Freeroam. The coverTimer reset starts a new wait at the next point.
    /// </summary>
    public void SetWayPoint()
    {
        if (waypointParent != null)
        {
            print("New wayPoint :" + wayPointIndex);
            Transform tempTr = null;

            // A parent with no children is itself the only waypoint.
            if (waypointParent.childCount == 0)
                tempTr = waypointParent;

            else
                tempTr = waypointParent.GetChild(wayPointIndex);

            waypoint = tempTr;
            Agent.SetDestination(waypoint.position);
            coverTimer = 0f;
            Agent.stoppingDistance = DistanceToWaypoint;
            wayPointIndex++;
            SetWaypointIndex(wayPointIndex);
            // With aimMode on, RotationFunc only turns toward a Target and no longer faces along
            // the path.
            aimMode =  true;
        }
        else
        {
            Freeroam();
        }
        
    }

    /// <summary>
    /// Any index not below childCount resets to 0. With 3 children, 3 becomes 0 and 2 stays 2.
    /// </summary>
    public void SetWaypointIndex(int tempIndex)
    {
        wayPointIndex = waypointParent.childCount > tempIndex ? tempIndex : 0;
    }
    /// <summary>
    /// Waypoint stays null here, so UpdateBrain keeps calling this each frame. A new random point
    /// is chosen each time timer reaches wanderTimer.
    /// </summary>
    void Freeroam()
    {
        timer += Time.deltaTime;
        if (timer >= wanderTimer)
        {
            MoveTarget = RandomNavSphere(transform.position, wanderRadius, -1);
            Agent.SetDestination(MoveTarget);
            timer = 0f;
            Agent.stoppingDistance = DistanceToWaypoint;
        }
    }

    /// <summary>
    /// Picks a random point inside a sphere of radius dist around origin, then snaps it to the
    /// nearest NavMesh point within dist. A layermask of -1 accepts every NavMesh area.
    /// </summary>
    public static Vector3 RandomNavSphere(Vector3 origin, float dist, int layermask)
    {
        Vector3 randDirection = UnityEngine.Random.insideUnitSphere * dist;
        randDirection += origin;
        NavMeshHit navHit;

        // If SamplePosition finds no NavMesh point, the enemy stays where it is.
        if (!NavMesh.SamplePosition(randDirection, out navHit, dist, layermask))
            return origin;
        return navHit.position;
    }
    /// <summary>
    /// Sets crouchMode from fireMode, which AggresiveTasks has already updated this frame, and from
    /// the weapon's reload flag.
    /// </summary>
    void DetectArea()
    {
        // An enemy placed without a gun never reloads.
        bool reloading = MyWeapon != null && MyWeapon.Setreload;
        if(canCover)
        {
            // Bit mask for the NavMesh area named Cover. SamplePosition looks within 2 units of
            // the enemy.
            int layer = 1 << NavMesh.GetAreaFromName("Cover");
            NavMeshHit hit;
            // With cover allowed, the enemy crouches near cover or whenever it is neither
            // reloading nor firing. It stands only when it is away from cover and firing or
            // reloading.
            if(NavMesh.SamplePosition(transform.position,out hit , 2 , layer) || (!reloading && !fireMode))
            {
                crouchMode = true;
            }
            else
            {
                crouchMode = false;
            }
        }
        else
            crouchMode = !fireMode && !reloading ? true : false;
    }
    /// <summary>
    /// fireMode becomes true only when all of these hold: a Target exists within ShootingRange, the
    /// animator float BZWep is 0, IsAlert is set and the controller's IsAlertEnemy is set.
    /// FireDetect then runs every frame, whatever fireMode is.
    /// </summary>
    void AggresiveTasks()
    {
        if (Gun)
        {
            // The Firing Detectation
            if (Target)
            {
                aimMode = true;
                // Compares squared lengths to skip a square root. The default range of 40 gives a
                // limit of 1600.
                if ((transform.position - Target.transform.position).sqrMagnitude < ShootingRange *ShootingRange)
                {
                    if (Player.GetComponent<Animator>().GetFloat("BZWep") == 0)
                    {
                        if (IsAlert && GameController.Instance.IsAlertEnemy)
                            fireMode = true;
                        else
                            fireMode = false;
                    }
                    else
                    {
                        fireMode = false;
                    }
                }
                else
                    fireMode = false;

            }
            else
            {
                fireMode = false;
            }
            if (GunIsRifle)
            {
                FireDetect("Shoot Rifle");
            }
            else
            {
                FireDetect("Shoot Pistol");
            }
            // The gun is reparented to the hand every frame, and snapped to the hand's pose
            // whenever its position has drifted.
            Gun.parent = HandPosition;

            if (Gun.transform.position != HandPosition.position)
            {
                Gun.rotation = HandPosition.rotation;
                Gun.position = HandPosition.position;
            }
        }
    }

    /// <summary>
    /// Example with the default RunningRange of 20: 25 units left gives RunSpeed, and 15 units left
    /// gives walkSpeed.
    /// </summary>
    void SpeedChange()
    {
        if (Agent.remainingDistance < RunningRange)
        {
            Agent.speed = walkSpeed;
        }
        else
        {
            Agent.speed = RunSpeed;
        }
    }
    void DetectDirection()
    {
        // The velocity counts as one second of travel, so newPos lies where the agent would be a
        // second from now.
        newPos = Agent.velocity * 1 + Agent.transform.position;
    }
    void DetectSpeed()
    {
       current_pos = transform.position;
       // Example: a move of 0.1 units in a 0.02 s frame reads as 5 units per second.
       instantaneousSpeed = (current_pos - last_pos).magnitude / Time.deltaTime;
       last_pos = current_pos;
    }
    /// <summary>
    /// TurnY is the angle between the enemy's up axis and the direction to the Target, about 90 for
    /// a level target. With OffsetY at 90, a target slightly above gives TurnY 80 and AngleY 10.
    /// </summary>
    void DetectRotationY()
    {
        if (Target == null)
            return;
        Vector3 relative = Target.position - transform.position;
        Quaternion Targetrotation = Quaternion.LookRotation(relative);
        Quaternion look_rotation = Quaternion.Lerp(Player.rotation, Targetrotation, Time.deltaTime * 2.0f);

        Targetrotation.y = 0;
        Targetrotation.z = 0;

        TurnY = Vector3.Angle(transform.up, relative);
        crossY = Vector3.Cross(transform.up, relative);
        if (!crouchMode) { AngleY = -(TurnY - OffsetY); }
        else { AngleY = -(TurnY - OffsetYcrouch); }
    }
    /// <summary>
    /// Uses the cross product's y sign to make the angle signed. Targets to the model's right give
    /// positive values and targets to the left give negative ones. Without a Target, Angle keeps
    /// its last value.
    /// </summary>
    void DetectRotationAngle()
    {
        if (Target)
        {
            Vector3 relative = Target.position - transform.position;
            Quaternion Targetrotation = Quaternion.LookRotation(relative);
            Targetrotation.x = 0;
            Targetrotation.z = 0;
            Quaternion look_rotation = Quaternion.Lerp(Player.rotation, Targetrotation, Time.deltaTime * 2.0f);
            // Once the model already matches the look rotation, the turn is zeroed.
            if (Player.rotation != look_rotation)
            {
                //Turn function
                turn = Vector3.Angle(Player.forward, relative);
                //cross variable 
                cross = Vector3.Cross(Player.forward, relative);
                if (cross.y < 0) { turn = -turn; }

            }
            else
            {
                turn = 0;
            }
            if (!crouchMode) { Angle = turn - OffsetX; }
            else { Angle = turn - OffsetXcrouch; }
        }
    }
    /// <summary>
    /// Not aiming: the model turns toward newPos, and only while moving faster than 1 unit per
    /// second. Aiming: it turns toward the Target on the horizontal plane. The lerp factor is
    /// deltaTime times turnSpeed, for example 0.02 × 5, which covers a tenth of the remaining turn
    /// per frame.
    /// </summary>
    void RotationFunc()
    {
        if (!aimMode)
        {
            if (instantaneousSpeed > 1.0f)
            {
                Vector3 relative = newPos - transform.position;
                Quaternion Targetrotation = Quaternion.LookRotation(relative);

                Player.rotation = Quaternion.Lerp(Player.rotation, Targetrotation, Time.deltaTime * turnSpeed);
            }
        }
        else
        {
            if (Target)
            {
                var pos = transform.position;
                var Targetpos = Target.transform.position;
                // Skipped within 1 unit of the Target, where the look direction would be close to
                // zero length.
                if ((pos - Targetpos).sqrMagnitude > 1)
                {
                    var relativer = Target.transform.position - Player.position;
                    relativer.y = 0;
                    Quaternion Targetrotation = Quaternion.LookRotation(relativer);

                    Player.rotation = Quaternion.Lerp(Player.rotation, Targetrotation, Time.deltaTime * turnSpeed);
                }
            }
        }
    }
    /// <summary>
    /// Same signed-angle method as DetectRotationAngle, but against the movement heading. It reads
    /// 0 when the enemy is slower than 1 unit per second.
    /// </summary>
    void DetectTurnAngle()
    {
        if (waypoint != null)
        {
            Vector3 relative = newPos - transform.position;
            Quaternion Targetrotation = Quaternion.LookRotation(relative);
            Targetrotation.x = 0;
            Targetrotation.z = 0;
            Quaternion look_rotation = Quaternion.Lerp(Player.rotation, Targetrotation, Time.deltaTime * turnSpeed);
            if (instantaneousSpeed > 1.0f)
            {
                angle = Vector3.Angle(Player.forward, relative);
                //cross variable 
                crossAngle = Vector3.Cross(Player.forward, relative);
                if (crossAngle.y < 0) { angle = -angle; }

            }
            else
            {
                angle = 0;
            }
            Turn = angle - OffsetXAngle;
        }
    }
    /// <summary>
    /// Shots are driven by the animator. Only while layer 2 is in the named shoot state does a shot
    /// happen, and only once per fireRate seconds. Each shot uses one round, or plays the empty
    /// sound when none are left. Outside that state the weapon's X and Y rotation are cleared.
    /// Recoil eases back toward 0 every frame.
    /// </summary>
    void FireDetect(string StateName)
    {
        stateInfo = anim.GetCurrentAnimatorStateInfo(2);
        if (stateInfo.IsName(StateName))
        {
            // Example: a fireRate of 0.1 allows at most ten shots per second.
            if (Time.time > MyWeapon.nextFire)
            {
                if (MyWeapon.AmmoLeft > 0)
                {
                    // The raycast and its damage run only on objects without a PhotonView.
                    // Networked copies apply just the recoil and spray.
                    if (!GetComponent<PhotonView>())
                    {
                        firing();
                        MyWeapon.currentRecoilZPos -= MyWeapon.recoilAmount;
                        MyWeapon.BulletSpray();
                    }
                    else
                    {
                        MyWeapon.currentRecoilZPos -= MyWeapon.recoilAmount;
                        MyWeapon.BulletSpray();
                    }
                }
                else
                {
                    // With no ammo, recoil is eased an extra step on top of the per-frame recovery
                    // below.
                    MyWeapon.currentRecoilZPos = Mathf.SmoothDamp(MyWeapon.currentRecoilZPos, 0f, ref MyWeapon.currentRecoilZPosV, MyWeapon.recoilRecoverTime);
                }

                if (MyWeapon.AmmoLeft > 0)
                {
                    MyWeapon.nextFire = Time.time + MyWeapon.fireRate;
                    AudioSource.PlayClipAtPoint(MyWeapon.gunShot, transform.position, AudioVolume);
                    MyWeapon.AmmoLeft -= 1;
                }
                else
                {
                    MyWeapon.nextFire = Time.time + MyWeapon.fireRate;
                    AudioSource.PlayClipAtPoint(MyWeapon.EmptyShot, transform.position, 1);
                }
            }
        }
        else
        {
            MyWeapon.XRotation = 0f;
            MyWeapon.YRotation = 0f;
        }
        MyWeapon.currentRecoilZPos = Mathf.SmoothDamp(MyWeapon.currentRecoilZPos, 0f, ref MyWeapon.currentRecoilZPosV, MyWeapon.recoilRecoverTime);
    }
    void firing()
    {
        // The muzzle flash lives for missEffectDestroyTime, not hitEffectDestroyTime.
        GameObject flash = Instantiate(MuzzleFlash, MyWeapon.bulletspawn.position, MyWeapon.bulletspawn.rotation);
        Destroy(flash, missEffectDestroyTime);
        Ray ray = new Ray(MyWeapon.bulletspawn.position, MyWeapon.bulletspawn.forward);
        RaycastHit hit;

        // Casts up to 1000 units along the bullet spawn's forward axis against hitMask.
        if (Physics.Raycast(ray, out hit , 1000 , hitMask))
        {
            print("Enemy Hit :" + hit.collider.name);
            // Checked apart from the Hitmark test below, so one collider can take both car and
            // hitmark damage.
            if (hit.collider.GetComponent<CarHealth>())
            {
                damage = MyWeapon.Damage;
                hit.collider.GetComponent<CarHealth>().Takedamage(damage);
            }
            // Colliders with a Hitmark get the hit effect and damage. All others get a physics
            // push and a surface effect.
            if (hit.collider.gameObject.GetComponent<Hitmark>())
            {
                GameObject hitParticleEffect = Instantiate(hitEffect, hit.point, transform.rotation);
                Destroy(hitParticleEffect, hitEffectDestroyTime);
                damage = MyWeapon.Damage;
                hit.collider.gameObject.GetComponent<Hitmark>().ApplyDamage(damage);
            }
            else if (hit.collider)
            {
                // Non-kinematic rigidbodies are pushed with a force of 500 along the direction
                // from the shooter to the hit object.
                if (hit.collider.gameObject.GetComponent<Rigidbody>() && !hit.collider.gameObject.GetComponent<Rigidbody>().isKinematic)
                {
                    Vector3 relative = hit.transform.position - transform.position;
                    relative = relative.normalized;
                    hit.rigidbody.AddForce(relative * 500);
                }
                if (!hit.collider.GetComponent<SurfaceType>())
                {
                    // Effects sit 0.01 units off the surface along its normal, facing out of it.
                    // The default miss effect is used when there is no SurfaceType.
                    GameObject hitParticleEffect = Instantiate(missEffect, hit.point + (hit.normal * 0.01f), Quaternion.LookRotation(hit.normal));
                    Destroy(hitParticleEffect, missEffectDestroyTime);
                }
                else
                {
                    // Each surface type spawns its own effect. The checks are independent ifs, and
                    // a surface type with no branch spawns nothing.
                    if (hit.collider.GetComponent<SurfaceType>().TypeOfSurface == Surface.brick)
                    {
                        GameObject hitParticleEffect = Instantiate(BrickEffect, hit.point + (hit.normal * 0.01f), Quaternion.LookRotation(hit.normal));
                        Destroy(hitParticleEffect, missEffectDestroyTime);
                    }
                    if (hit.collider.GetComponent<SurfaceType>().TypeOfSurface == Surface.metal)
                    {
                        GameObject hitParticleEffect = Instantiate(MetalEffect, hit.point + (hit.normal * 0.01f), Quaternion.LookRotation(hit.normal));
                        Destroy(hitParticleEffect, missEffectDestroyTime);
                    }
                    if (hit.collider.GetComponent<SurfaceType>().TypeOfSurface == Surface.wood)
                    {
                        GameObject hitParticleEffect = Instantiate(woodEffect, hit.point + (hit.normal * 0.01f), Quaternion.LookRotation(hit.normal));
                        Destroy(hitParticleEffect, missEffectDestroyTime);
                    }
                    if (hit.collider.GetComponent<SurfaceType>().TypeOfSurface == Surface.water)
                    {
                        GameObject hitParticleEffect = Instantiate(waterEffect, hit.point + (hit.normal * 0.01f), Quaternion.LookRotation(hit.normal));
                        Destroy(hitParticleEffect, missEffectDestroyTime);
                    }
                    if (hit.collider.GetComponent<SurfaceType>().TypeOfSurface == Surface.glass)
                    {
                        GameObject hitParticleEffect = Instantiate(glassEffect, hit.point + (hit.normal * 0.01f), Quaternion.LookRotation(hit.normal));
                        Destroy(hitParticleEffect, missEffectDestroyTime);
                    }
                    if (hit.collider.GetComponent<SurfaceType>().TypeOfSurface == Surface.dirt)
                    {
                        GameObject hitParticleEffect = Instantiate(dirtEffect, hit.point + (hit.normal * 0.01f), Quaternion.LookRotation(hit.normal));
                        Destroy(hitParticleEffect, missEffectDestroyTime);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Chases the main player with a RunSpeed of 7. It does not set IsAlert, which firing still
    /// requires along with the controller's IsAlertEnemy.
    /// </summary>
    public void Alert()
    {
        if (IsCalled)
            return;
        Target = GameController.Instance.mainPlayer.transform;
        waypoint = Target;
        IsCalled = true;
        RunSpeed = 7.0f;
    }

    /// <summary>
    /// Spawns one pickup at the enemy's position carrying the whole items list, and only when the
    /// list is non-empty.
    /// </summary>
    public void ShowPickUpItems()
    {
        if (!IsAvailable && items.Count > 0)
        {
            PickUpItem item = Instantiate(itemsPrefab, transform.position, itemsPrefab.transform.rotation);
            item.SetPickUpItem(items,PickUpItem.ModelType.None);
        }
    }
}
