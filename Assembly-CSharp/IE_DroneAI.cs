/*
 * Drives an enemy drone that moves between random navigation points, keeps facing the player and
 * shoots whenever the player is in clear line of sight. OnEnable starts RandomWait, which pauses
 * and then picks how many moves to make. CallDestination asks IE_RandomMovePositions for a point,
 * which arrives through SetNavDestination. Update detects arrival, puts the used point back in the
 * shared upper or lower list and calls CallDestination again until the count runs out, then waits
 * again. Firing runs each frame in Update, limited by f_Rate and a clip with a reload, and Hacked
 * replaces movement with a spin and light flash that ends in the drone's destruction.
 */
using UnityEngine;
using System.Collections;

public class IE_DroneAI : MonoBehaviour {

    [Header("General Settings")]
    public UnityEngine.NavMeshAgent _Agent;
    public Transform t_Player;
    [HideInInspector]
    public Transform t_AvaliablePos;
    [HideInInspector]
    public bool b_ChangedTargetDestroyed;
    /// <summary>
    /// Set by SetNavDestination and cleared on arrival, so each destination's arrival is handled
    /// only once.
    /// </summary>
    private bool b_CheckReach;

    public enum PositionType {
        Upper,
        Lower
    }

    public IE_ParticleObjectPooler _ObjectPooler;
    public Transform t_MuzzleFlashPosition;
    public Material mat_Light;
    public PositionType _PositionType = PositionType.Upper;
    public IE_RandomMovePositions _RandomMovePositions;
    public Animator anim_This;

    [Header("Random Movement Settings")]
    [Range(0f, 50f)]
    public float f_WaitOnPositionMin;
    [Range(0f, 50f)]
    public float f_WaitOnPositionMax;
    public int i_MinPositionIterate;
    public int i_MaxPositionIterate;

    [Header("Attack Settings")]
    public float f_Rate; //Time between shots in seconds
    public float f_DamageMin; //Damage on enemy - Min
    public float f_DamageMax; //Damage on enemy - Max
    public int i_BulletsInOneClip;
    public float f_ReloadTime;
    public LayerMask lm_ExcludeLayers;
    public int i_TracerFrequency; //Make it high to reduce the tracers or low to increase it
    public float f_DamageIntensity; //Damage value on the player
    public float f_AccuracySprayAmount; //The amount of misdirect the drone have. Increase it to reduce accuraccy
    [HideInInspector]
    public bool b_CanFire = true;
    [HideInInspector]
    public bool b_CanKeepMoving = true;
    [HideInInspector]
    public Coroutine co_RandomWaitMove;
    [HideInInspector]
    public Coroutine co_HackSequence;
    [HideInInspector]
    public Coroutine co_ChangeeMaterial;
    [HideInInspector]
    public Coroutine co_Reload;
    private int i_RandomIterator;
    private int i_Iterator;
    /// <summary>
    /// Time of the last fire attempt, including attempts that only start a reload. Resetting it in
    /// OnEnable delays the first shot by f_Rate.
    /// </summary>
    private float f_LastTime;
    private Transform t_ThisTransform;
    private int i_TracerCounter;
    /// <summary>
    /// Rounds left in the clip. OnEnable and IEReload refill it to i_BulletsInOneClip, and CastRay
    /// spends one per shot.
    /// </summary>
    private int i_CurrentBuleltCount;
    [HideInInspector]
    public GameObject go_MuzzleFlash;
    int i_IsWalking = Animator.StringToHash("isWalking");
    private bool b_ChangeTargetFlag;
    private float f_ChangeTargetTimer;

    [Header("Hacked Settings")]
    public float f_HackedTimeMin;
    public float f_HackedTimeMax;
    public float f_RotationYSpeed;
    public float f_RotationXAmount;
    public float f_RotationXSpeed;
    public float f_MaterialChangeTime;
    public float f_RotationZRandSpeed;
    public float f_RotationZRandAmount;
    public float f_PositionYSpeed;
    /// <summary>
    /// Once set, Update skips movement and LookAt, and CastRay shoots straight ahead instead of at
    /// the player.
    /// </summary>
    private bool b_Hacked;
    private bool b_RayChecks;

    private void OnEnable() {
        i_CurrentBuleltCount = i_BulletsInOneClip;
        t_ThisTransform = transform;
        f_LastTime = Time.time;
        // Rotation is left to the LookAt in Update, so the agent must not turn the drone itself.
        _Agent.updateRotation = false;
        // Disabling the object stops its coroutines, so a stale handle would block every later
        // reload in Update.
        co_Reload = null;
        co_RandomWaitMove = StartCoroutine(RandomWait());
    }

    private IEnumerator RandomWait() {
        if(anim_This != null)
            anim_This.SetBool(i_IsWalking, false);
        yield return new WaitForSeconds(Random.Range(f_WaitOnPositionMin, f_WaitOnPositionMax));
        i_Iterator = 0;
        // The integer overload excludes the maximum, so min 2 and max 5 give 2, 3 or 4 moves
        // before the next wait.
        i_RandomIterator = Random.Range(i_MinPositionIterate, i_MaxPositionIterate);
        CallDestination();     
    }

    public void Hacked() {
        b_Hacked = true;
        co_HackSequence = StartCoroutine(IEHackSequence());
    }

    //Call this when we hack the drone
    private IEnumerator IEHackSequence() {
        // Stops a pending wait so it cannot start a new move chain during the hack.
        StopCoroutine(co_RandomWaitMove);
        var rand = Random.Range(f_HackedTimeMin, f_HackedTimeMax);
        var zAmount = f_RotationZRandAmount;
        var zSpeed = f_RotationZRandSpeed;
        co_ChangeeMaterial = StartCoroutine(ChangeMaterial());
        // rand counts down by frame time, so the spin lasts a random number of seconds between the
        // hacked min and max.
        while(rand > 0f) {
            rand -= Time.deltaTime;
            // A new Z wobble once a second, each time from the set range.
            if (rand % 1f < Time.deltaTime) {
                zAmount = Random.Range(-f_RotationZRandAmount, f_RotationZRandAmount);
                zSpeed = Random.Range(-f_RotationZRandSpeed, f_RotationZRandSpeed);
            }
            // X and Z get sine offsets added every frame, while Y turns steadily at
            // f_RotationYSpeed degrees per second.
            t_ThisTransform.localEulerAngles += new Vector3(Mathf.Sin(Time.time * f_RotationXSpeed) * f_RotationXAmount, f_RotationYSpeed * Time.deltaTime, Mathf.Sin(Time.time * zSpeed) * zAmount);
            yield return null;
        }
        GetComponent<IE_Enemy>().Damaged(999f);//Destory the enmey
    }

    //Color flashing on the light
    private IEnumerator ChangeMaterial() {
        int i = 0;
        // Always runs for f_HackedTimeMax. With 4 seconds and a change time of 0.5, it makes 8
        // switches: red, green, red, and so on. The colour is set on the referenced material, so
        // every renderer sharing it changes too.
        var time = f_HackedTimeMax;
        while(time > 0f) {
            time -= f_MaterialChangeTime;
            if(i == 0) {
                mat_Light.SetColor("_EmissionColor", Color.red);
            } else if(i == 1) {
                mat_Light.SetColor("_EmissionColor", Color.green);
            }
            i++;
            if(i == 2) {
                i = 0;
            }
            yield return new WaitForSeconds(f_MaterialChangeTime);
        }
    }

    private void CallDestination() {
        // i_Iterator counts the moves made in this round. When it reaches the count picked in
        // RandomWait, the drone pauses again.
        if (i_Iterator < i_RandomIterator) {
            if (_PositionType == PositionType.Upper) {
                _RandomMovePositions.GetRandomUpperPosition(_Agent, this);
            } else {
                _RandomMovePositions.GetRandomDownPositionDrone(_Agent, this);
            }
            i_Iterator++;
        } else {
            co_RandomWaitMove = StartCoroutine(RandomWait());
        }
    }

    public void SetNavDestination(Vector3 dest) {
        _Agent.SetDestination(dest);  
        if (anim_This != null)
            anim_This.SetBool(i_IsWalking, true);
        b_CheckReach = true;
    }

    private void Update() {
        if (!b_Hacked) {
            transform.LookAt(t_Player);
            if (b_CheckReach && b_CanKeepMoving) {
                // pathPending must be false first, because remainingDistance is not yet valid
                // while a new path is still being computed.
                if (!_Agent.pathPending && _Agent.remainingDistance < 0.25f) {
                    b_CheckReach = false;
                    if (_PositionType == PositionType.Upper) {
                        // Returning the point lets other users of the shared list pick it again.
                        _RandomMovePositions._UpperPositions.Add(t_AvaliablePos);
                    } else {
                        _RandomMovePositions._DownPositions.Add(t_AvaliablePos);
                    }
                    CallDestination();
                }
            }
        }
        //Fire
        RaycastHit hit;
        // Line of sight needs the first collider hit on the way to the player, outside the layers
        // in lm_ExcludeLayers, to be tagged Player. Anything else in between blocks fire.
        if (Physics.Raycast(t_ThisTransform.position, t_Player.position - t_ThisTransform.position, out hit, Mathf.Infinity, ~lm_ExcludeLayers)) {
            if (hit.collider.CompareTag("Player")) {
                b_RayChecks = true;
            } else {
                b_RayChecks = false;
            }
        } else {
            b_RayChecks = false;
        }

        // With f_Rate 0.2, at most one attempt happens every 0.2 seconds, and only while b_CanFire
        // is set and the ray saw the player.
        if (Time.time > f_LastTime + f_Rate) {
            if (b_CanFire && b_RayChecks) {
                f_LastTime = Time.time;
                if (i_CurrentBuleltCount > 0) {
                    CastRay();
                } else if (co_Reload == null) {
                    co_Reload = StartCoroutine(IEReload());
                }
            }
        }
    }

    private IEnumerator IEReload() {
        yield return new WaitForSeconds(f_ReloadTime);
        i_CurrentBuleltCount = i_BulletsInOneClip;
        co_Reload = null;
    }

    private void CastRay() {
        i_CurrentBuleltCount--;
        Transform muzzleFlash = _ObjectPooler.ReturnMuzzleFlash();
        if (muzzleFlash)
            go_MuzzleFlash = muzzleFlash.gameObject;
        // The flash is parented to the muzzle and zeroed, so it follows the drone.
        muzzleFlash.parent = t_MuzzleFlashPosition;
        muzzleFlash.localPosition = Vector3.zero;
        muzzleFlash.localEulerAngles = Vector3.zero;
        // Random yaw from -360 to 359 degrees, because the integer overload excludes 360. Each
        // flash therefore looks different.
        muzzleFlash.localEulerAngles = new Vector3(muzzleFlash.localEulerAngles.x, Random.Range(-360, 360), muzzleFlash.localEulerAngles.z);
        muzzleFlash.gameObject.SetActive(true);
        RaycastHit hit;
        Vector3 orgin = t_ThisTransform.position;
        Vector3 dir;
        if (!b_Hacked) {
            // The spray offsets only world X and Y, added to the unnormalized vector toward the
            // player. Because the offset is fixed in size, aim is relatively more accurate at long
            // range.
            dir = new Vector3(Random.Range(-f_AccuracySprayAmount, f_AccuracySprayAmount), Random.Range(-f_AccuracySprayAmount, f_AccuracySprayAmount), 0f) + t_Player.position - t_ThisTransform.position;
        } else {
            dir = t_ThisTransform.forward;
        }
        if (Physics.Raycast(orgin, dir, out hit, Mathf.Infinity, ~lm_ExcludeLayers)) {
            // The counter starts at 0, so with a frequency of 3 the first tracer appears on the
            // 4th hit and then on every 3rd hit. Misses neither count nor spawn a tracer.
            if (i_TracerCounter == i_TracerFrequency) {
                Transform tracer = _ObjectPooler.ReturnTracer();
                tracer.position = t_MuzzleFlashPosition.position;
                tracer.gameObject.SetActive(true);
                tracer.GetComponent<IE_Tracer>().Launch(hit.point);
                i_TracerCounter = 0;
            }
            i_TracerCounter++;
            CheckMaterialAndApplyParticle(hit);
        }
        Debug.DrawRay(orgin, dir, Color.blue, 1f);
    }

    private void CheckMaterialAndApplyParticle(RaycastHit hit) {
        // Rotates the effect's up axis onto the surface normal so it sprays outward from the hit
        // face.
        Quaternion spawnRotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
        if (hit.transform.CompareTag("Wood")) {
            Transform woodParticle = _ObjectPooler.ReturnWood();
            // Parenting to the hit object keeps the effect attached if that object moves.
            woodParticle.parent = hit.transform;
            woodParticle.rotation = spawnRotation;
            woodParticle.position = hit.point;
            // Pushing the effect 0.05 units along the normal keeps it from sinking into the
            // surface.
            woodParticle.position = woodParticle.position + (0.05f * hit.normal);
            woodParticle.gameObject.SetActive(true);
        } else if (hit.transform.CompareTag("Metal")) {
            Transform metalParticle = _ObjectPooler.ReturnMetal();
            metalParticle.parent = hit.transform;
            metalParticle.rotation = spawnRotation;
            metalParticle.position = hit.point;
            metalParticle.position = metalParticle.position + (0.05f * hit.normal);
            metalParticle.gameObject.SetActive(true);
            // Metal surfaces take damage only if they carry IE_Enemy. Otherwise only the effect
            // plays.
            if (hit.transform.GetComponent<IE_Enemy>() != null) {
                hit.transform.GetComponent<IE_Enemy>().Damaged(Random.Range(f_DamageMin, f_DamageMax));
            }
        } else if (hit.transform.CompareTag("Concrete")) {
            Transform concreteParticle = _ObjectPooler.ReturnConcrete();
            concreteParticle.parent = hit.transform;
            concreteParticle.rotation = spawnRotation;
            concreteParticle.position = hit.point;
            concreteParticle.position = concreteParticle.position + (0.05f * hit.normal);
            concreteParticle.gameObject.SetActive(true);
        } else if (hit.transform.CompareTag("Flesh")) {
            Transform fleshParticle = _ObjectPooler.ReturnFlesh();
            fleshParticle.parent = hit.transform;
            fleshParticle.rotation = spawnRotation;
            fleshParticle.position = hit.point;
            fleshParticle.position = fleshParticle.position + (0.05f * hit.normal);
            fleshParticle.gameObject.SetActive(true);
        } else if (hit.transform.CompareTag("Player")) {
            Transform fleshParticle = _ObjectPooler.ReturnFlesh();
            fleshParticle.parent = hit.transform;
            fleshParticle.rotation = spawnRotation;
            fleshParticle.position = hit.point;
            fleshParticle.position = fleshParticle.position + (0.05f * hit.normal);
            fleshParticle.gameObject.SetActive(true);
            // The player gets the flesh effect plus damage drawn from the same range, along with
            // f_DamageIntensity.
            IE_PlayerHealth.instance.PlayerDamaged(Random.Range(f_DamageMin, f_DamageMax), f_DamageIntensity);
        } else if (hit.transform.CompareTag("DroneEnemy")) {
            Transform metalParticle = _ObjectPooler.ReturnMetal();
            metalParticle.parent = hit.transform;
            metalParticle.rotation = spawnRotation;
            metalParticle.position = hit.point;
            metalParticle.position = metalParticle.position + (0.05f * hit.normal);
            metalParticle.gameObject.SetActive(true);
            hit.transform.GetComponent<IE_Enemy>().Damaged(Random.Range(f_DamageMin, f_DamageMax));
        } else {
            Transform concreteParticle = _ObjectPooler.ReturnConcrete();
            concreteParticle.parent = hit.transform;
            concreteParticle.rotation = spawnRotation;
            concreteParticle.position = hit.point;
            concreteParticle.position = concreteParticle.position + (0.05f * hit.normal);
            concreteParticle.gameObject.SetActive(true);
        }
    }
}
