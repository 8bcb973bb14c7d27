/*
 * Drives a humanoid character each frame by steering a NavMeshAgent and passing its desired
 * velocity to UniCharacterControl.Move. A move state (Walking, RunAway, Attack) picks the goal:
 * waypoints from TSNavigation, or the current target. Inside Attack, a second state machine in
 * Determinatons chooses between closing in, punching through Fight_Melee and firing raycast shots,
 * and coroutines advance the punch states after random delays. Cops re-read the static
 * UI_element.indicator_cop_level every frame to switch between patrolling, unarmed pursuit and
 * armed pursuit. TakeDammage moves bandits, pedestrians and cops into attack or flight.
 */
using System.Collections;
using UnityEngine;

public class AICharacterControl : MonoBehaviour
{
    /// <summary>
    /// Looked up in children, so the agent may sit on a child object; Calc_Navigation snaps that
    /// object back onto the body each frame.
    /// </summary>
    public NavMeshAgent agent { get; private set; }
    [HideInInspector] public UniCharacterControl character { get; private set; }
    public Transform target;
    public Animator animator;
    /// <summary>
    /// The agent destination is only resent when the goal has moved farther than this from the last
    /// one sent. With 1, a target that drifts 0.6 keeps the old path.
    /// </summary>
    public float targetChangeTolerance = 1f;
    /// <summary>
    /// Goal used by waypoint navigation (Calc_Navigation mode 1).
    /// </summary>
    private Vector3 targetPosition;
    /// <summary>
    /// Last destination actually handed to the agent, compared against the tolerance in both
    /// navigation modes.
    /// </summary>
    private Vector3 targetPos;
    private Fight_Melee scr_Fight_Melee;
    public bool isAim;
    public bool isExtraRotation;
    [HideInInspector]
    public float speed_ExtraRotations;
    private HumanType TypeCharacter;
    /// <summary>
    /// Only Walking, RunAway and Attack are acted on in Update; the other values leave the
    /// character undriven.
    /// </summary>
    public enum MStates { Idle, Patrol, Attack, Finding, Walking, RunAway,Dead};
    public MStates MoveState;
    /// <summary>
    /// Sub-state of MStates.Attack, advanced in Determinatons; Null parks the machine while a
    /// coroutine decides the next state.
    /// </summary>
    public enum AStates { Determination, MoveToTarget, Punch_1, After_Punch, Null};
    public AStates AttackState;
    public WeaponName curWeapon;
    [HideInInspector]
    public HP_Character scr_HP_Character;
    [HideInInspector]
    public TSNavigation scr_TSNavigation;
    [HideInInspector]
    public TSTrafficAI scr_TSTrafficAI;
    [HideInInspector]
    public select_control scr_select_control;
    [HideInInspector]
    public GTA_Controller scr_GTA_Controller;
    [HideInInspector]
    public IK_Manager scr_IK_Manager;
    private bool isPlayer;
    private bool isCanShoot;
    /// <summary>
    /// Usually the agent's remaining path length, but preAttack overwrites it with Fight_Melee's
    /// distance.
    /// </summary>
    private float dist;
    private RaycastHit hit_1, hit_2;
    private Transform Player_Target;
    public AdvanceShootSettings advanceShootSettings;
    private bool isJump;

    private void Awake()
    {
        agent = GetComponentInChildren<NavMeshAgent>();
        animator = GetComponent<Animator>();
        character = GetComponent<UniCharacterControl>();
        scr_HP_Character = GetComponent<HP_Character>();
        // Requires the main camera to carry select_control; its state_USE decides whether cars
        // count as targets and whether mid-level cops draw pistols.
        scr_select_control = Camera.main.GetComponent<select_control>();
        scr_IK_Manager = GetComponent<IK_Manager>();
        // These two are optional here, but the walking, run-away and cop paths dereference them,
        // so those character types need both components.
        if (GetComponent<TSNavigation>())
        {
            scr_TSNavigation = GetComponent<TSNavigation>();
        }
        if (GetComponent<TSTrafficAI>())
        {
            scr_TSTrafficAI = GetComponent<TSTrafficAI>();
        }
        scr_Fight_Melee = GetComponent<Fight_Melee>();
        // The tag decides isPlayer once; the player skips target setup and the AI move switch.
        if (gameObject.tag == "Player")
        {
            isPlayer = true;
            scr_GTA_Controller = GetComponent<GTA_Controller>();
        }

        // The type is read once, so HP_Character must be on the same object. Only pedestrians get
        // an initial speed here; cops get theirs when their level is read in Update.
        TypeCharacter = scr_HP_Character.TypeCharacter;
        switch (TypeCharacter)
        {
            case HumanType.Pedestrian:
                character.movingСurSpeed = character.advancedSettings.movingWalkSpeed;
                break;
        }
    }

    private void OnEnable()
    {
        // Cops start with their first weapon hidden; Update shows it again once the cop level
        // calls for a pistol. Awake runs before OnEnable, so TypeCharacter is already set.
        if ((TypeCharacter == HumanType.Cop) && advanceShootSettings.weapons[0].activeSelf)
        {
            advanceShootSettings.weapons[0].SetActive(false);
        }

		if (!isPlayer) {
			agent.Warp(this.transform.position); // For Fix Click on the NavMeshAgent
		}
    }

    private void Start()
    {
        // Target lookup is deferred to a coroutine; shooting is allowed and the turn speed is 5
        // until combat changes it.
        StartCoroutine(SetTargets());

        isCanShoot = true;
        isExtraRotation = false;
        speed_ExtraRotations = 5f;
    }

    public IEnumerator SetTargets()
    {
        // Waits one physics step before reading UI_element from the main camera.
        yield return new WaitForFixedUpdate();
        // UI_element.player is the player himself; his fists take the opponent he picks.
        if (isPlayer)
            yield break;

        // Stored as the fallback target that Update restores whenever target is null, and handed
        // to Fight_Melee as its opponent.
        Player_Target = Camera.main.GetComponent<UI_element>().player;
        scr_Fight_Melee.SetTarget(Player_Target);
    }

    private void Update()
    {
        // For non-players this runs every frame, so DelTarget or a cop reset only clears the
        // target until the next Update. For the player Player_Target stays null, so nothing is
        // restored.
        if (target == null)
            target = Player_Target;
        // Turning toward the target runs before the cop logic, so it still uses last frame's
        // isExtraRotation.
        if (isExtraRotation)
        {
            if (target != null)
            {
                character.ExtraRotations_Aim(speed_ExtraRotations, target);
            }
        }
        // Cop level ranges: 0 patrols waypoints; from 1 up to below 2 chases, with a pistol only
        // when state_USE is 1 and fists otherwise; 2 or more always chases with a pistol. Example:
        // the 1.5 set by TakeDammage with state_USE 0 gives a fist chase with stopping distance
        // 1.2.
        if (TypeCharacter == HumanType.Cop)
        {
            if (UI_element.indicator_cop_level == 0)
            {
                MoveState = MStates.Walking;
                target = null;
                isExtraRotation = false;
                curWeapon = WeaponName.knucle;
                // MType floats are 0 for fist animations and 1 for pistol animations throughout.
                animator.SetFloat("MType_Move", 0f);
                animator.SetFloat("MType_Reload", 0f);
                animator.SetFloat("MType_Attack", 0f);
                // Tight stopping distance for waypoints, versus 1.2 for melee pursuit.
                agent.stoppingDistance = 0.1f;
                character.movingСurSpeed = character.advancedSettings.movingWalkSpeed;
                if (!scr_TSNavigation.enabled)
                    scr_TSNavigation.enabled = true;
                if (!scr_TSTrafficAI.enabled)
                    scr_TSTrafficAI.enabled = true;
            }
            if ((UI_element.indicator_cop_level >= 1) & (UI_element.indicator_cop_level < 2))
            {
                MoveState = MStates.Attack;
                agent.stoppingDistance = 1.2f;
                if (scr_TSNavigation.enabled)
                    scr_TSNavigation.enabled = false;
                if (scr_TSTrafficAI.enabled)
                    scr_TSTrafficAI.enabled = false;
                if (scr_select_control.state_USE == 1)
                {
                    animator.SetFloat("MType_Move", 1f);
                    animator.SetFloat("MType_Reload", 1f);
                    animator.SetFloat("MType_Attack", 1f);
                    curWeapon = WeaponName.pistol;
                    if (!advanceShootSettings.weapons[0].activeSelf)
                        advanceShootSettings.weapons[0].SetActive(true);
                }
                else
                {
                    animator.SetFloat("MType_Move", 0f);
                    animator.SetFloat("MType_Reload", 0f);
                    animator.SetFloat("MType_Attack", 0f);
                    curWeapon = WeaponName.knucle;
                    if (advanceShootSettings.weapons[0].activeSelf)
                        advanceShootSettings.weapons[0].SetActive(false);
                }
            }
            else if (UI_element.indicator_cop_level >= 2)
            {
                    MoveState = MStates.Attack;
                    curWeapon = WeaponName.pistol;
                    animator.SetFloat("MType_Move", 1f);
                    animator.SetFloat("MType_Reload", 1f);
                    animator.SetFloat("MType_Attack", 1f);
                    if (!advanceShootSettings.weapons[0].activeSelf)
                        advanceShootSettings.weapons[0].SetActive(true);
                    if (scr_TSNavigation.enabled)
                        scr_TSNavigation.enabled = false;
                    if (scr_TSTrafficAI.enabled)
                        scr_TSTrafficAI.enabled = false;
            }
        }
        // The player never runs this switch; Idle, Patrol, Finding and Dead leave the character
        // undriven.
        if (!isPlayer)
            switch (MoveState)
            {
                case MStates.RunAway:
                    isAim = false;
                    if (TypeCharacter == HumanType.Pedestrian)
                    {
                        character.movingСurSpeed = character.advancedSettings.movingRunSpeed;
                        // Pedestrians flee along their current waypoint at run speed; other types
                        // in RunAway only drop their aim.
                        targetPosition = scr_TSNavigation.waypoints[scr_TSNavigation.currentWaypoint].point;
                        Calc_Navigation(1);
                        agent.stoppingDistance = 0.1f;
                    }
                    break;
                case MStates.Walking:
                    isAim = false;
                    // Undoes the agent.Stop() that Shooting applies.
                    agent.Resume();
                    if (TypeCharacter == HumanType.Pedestrian || TypeCharacter == HumanType.Cop)
                    {
                        targetPosition = scr_TSNavigation.waypoints[scr_TSNavigation.currentWaypoint].point;
                        Calc_Navigation(1);
                        agent.stoppingDistance = 0.1f;
                    }
                    if (TypeCharacter == HumanType.Cop && UI_element.indicator_cop_level > 0)
                        MoveState = MStates.Attack;
                    break;
                case MStates.Attack:
                    // Determinatons picks the sub-state first, then the character steps toward the
                    // target every frame, even while aiming or shooting.
                    if (target != null)
                    {
                        Determinatons();
                        Calc_Navigation(0);
                    }
                    break;
            }
    }

    /// <summary>
    /// Per-frame attack decision for one non-player character; the player branch at the end only
    /// sets isAim. State changes made here take effect on later frames, because coroutines and the
    /// next Update read them.
    /// </summary>
    public void Determinatons()
    {
        // dist is only refreshed when a target exists; otherwise the previous value stays.
        if (target != null)
        dist = agent.remainingDistance;
        if (!isPlayer)
        {
            switch (AttackState)
            {
                case AStates.Determination:
                    character.movingСurSpeed = character.advancedSettings.movingRunSpeed;
                    if (curWeapon == WeaponName.knucle)
                    {
                        agent.stoppingDistance = 1.2f;

                        // Leaves for MoveToTarget above 1.8, while MoveToTarget returns here only
                        // at 1.45 or less, so small jitter around one threshold does not flip the
                        // state every frame.
                        if (dist > 1.8f)
                        {
                            AttackState = AStates.MoveToTarget;
                        }
                        else
                        {
                            // The first close frame only raises isAim; rolling starts on the next
                            // decision.
                            if (isAim)
                            {
                                isExtraRotation = true;
                                // Random.Range with ints excludes the max, so roll is 0 to 3.
                                // Rolls 1 to 3 pause for 2 to 3.7 s in Null. Roll 0 punches only
                                // inside dist_high - 0.1; otherwise the state stays Determination
                                // and rolls again next frame. Example: dist 1.5 and dist_high 2
                                // give 1.5 <= 1.9, so roll 0 punches.
                                int roll = Random.Range(0, 4);
                                if (roll == 1 | roll == 2 | roll == 3)
                                {
                                    StartCoroutine("waitAttack", Random.Range(2f, 3.7f));
                                    AttackState = AStates.Null;
                                }
                                if ((dist <= scr_Fight_Melee.dist_high - 0.1f) & (roll == 0))
                                {
                                    AttackState = AStates.Punch_1;
                                }
                            }
                            else
                            {
                                isAim = true;
                            }
                        }

                        // Runs after the roll, so anything other than the player within 3.3 units
                        // overrides Null or Punch_1 with MoveToTarget. A pending waitAttack still
                        // resets to Determination later.
                        RaycastHit hit_Ray;
                        if (Physics.Raycast(this.transform.position + this.transform.up, target.transform.position - this.transform.position, out hit_Ray, 3.3f))
                        {
                            if (hit_Ray.collider.tag != "Player")
                            {
                                AttackState = AStates.MoveToTarget;
                            }
                        }
                    }
                    if (curWeapon == WeaponName.pistol)
                    {
                        // Sight line at 1.5 height on both characters, with no length limit; if
                        // nothing is hit the state is left as it is.
                        if (Physics.Raycast(this.transform.position + this.transform.up * 1.5f, target.transform.position + target.transform.up * 1.5f - (this.transform.position + this.transform.up * 1.5f), out hit_1))
                        {
                            if (scr_select_control.state_USE == 0)
                            {
                                // With state_USE 0 only the player is shot, and only within 15
                                // units of path.
                                if (((hit_1.collider.tag == "Player") & (dist < 15f)))
                                {
                                    isExtraRotation = true;
                                    // Turns faster while firing (10) than while moving (5).
                                    speed_ExtraRotations = 10f;
                                    isAim = true;
                                    Shooting();
                                }
                                else
                                {
                                    isExtraRotation = false;
                                    speed_ExtraRotations = 5f;
                                    isAim = false;
                                    AttackState = AStates.MoveToTarget;
                                }
                            }
                            else if ((hit_1.collider.tag == "Player") & (dist < 15f) | (hit_1.collider.tag == "TrafficCar") & (dist < 15f))
                            {
                                isExtraRotation = true;
                                speed_ExtraRotations = 10f;
                                isAim = true;
                                Shooting();
                            }
                            else
                            {
                                isExtraRotation = false;
                                speed_ExtraRotations = 5f;
                                isAim = false;
                                AttackState = AStates.MoveToTarget;
                            }
                        }
                    }
                    break;
                case AStates.MoveToTarget:
                    // Shooting stopped the agent; the chase walks it again.
                    agent.Resume();
                    // Fist chase: seeing the player within 3.3 units raises aim and turning, and
                    // hands back to Determination once within 1.45.
                    if (curWeapon == WeaponName.knucle && !isPlayer)
                    {
                        RaycastHit hit_Ray;
                        isAim = false;
                        if (Physics.Raycast(this.transform.position + this.transform.up, target.transform.position - this.transform.position, out hit_Ray, 3.3f))
                        {
                            if (hit_Ray.collider.tag == "Player")
                            {
                                isAim = true;
                                isExtraRotation = true;
                                if (dist <= 1.45f)
                                {
                                    AttackState = AStates.Determination;
                                }
                            }
                        }
                    }
					if (curWeapon == WeaponName.pistol)
					{
						// Pistol chase uses a 13-unit sight ray, shorter than the 15-unit firing
						// range, so handing back also leaves some margin.
						if (Physics.Raycast(this.transform.position + this.transform.up * 1.5f, target.transform.position + target.transform.up * 1.5f - (this.transform.position + this.transform.up * 1.5f), out hit_2, 13f))
						{
                            if (scr_select_control.state_USE == 0)
                            {
                                if (hit_2.collider.tag == "Player")
                                {
                                    AttackState = AStates.Determination;
                                }
                                else
                                {
                                    // Extra steering step on top of the one Update already makes
                                    // after Determinatons.
                                    Calc_Navigation(0);
                                }
                            }
                            // Evaluated independently of the state_USE 0 branch, so only one of
                            // the two can apply for a given hit.
                            if ((scr_select_control.state_USE == 1) && ((hit_2.collider.tag == "Player") | (hit_2.collider.tag == "TrafficCar")))
                            {
                                AttackState = AStates.Determination;
                            }
						}
					}
                    break;
                case AStates.Punch_1:
                    // Null right after starting guarantees preAttack is started only once for this
                    // punch.
                    StartCoroutine("preAttack", 2);
                    AttackState = AStates.Null;
                    break;
                case AStates.Null:
                    break;
                case AStates.After_Punch:
                    // Waits until Fight_Melee reports its punch sequence as finished (state 0)
                    // before deciding again.
                    if (scr_Fight_Melee.Fist_Punch_State == 0)
                        AttackState = AStates.Determination;
                    break;
            }
        }
        else
        {
            // Player branch only flags aim when an AI_enemy is within 5 units; clearing it is left
            // to DelTarget.
            RaycastHit hit_Ray; //Player
            if (Physics.Raycast(this.transform.position + this.transform.up, target.transform.position - this.transform.position, out hit_Ray, 5f))
            {
                if (hit_Ray.collider.tag == "AI_enemy")
                {
                    isAim = true;
                }
            }
        }
    }

    /// <summary>
    /// Ends the Null pause after the delay chosen in Determinatons.
    /// </summary>
    private IEnumerator waitAttack(float t)
    {
        yield return new WaitForSeconds(t);
        AttackState = AStates.Determination;
    }

    /// <summary>
    /// After the delay, picks a combo from the real distance: normally 5 to 8 (int max excluded),
    /// but only 7 or 8 between dist_medium - 0.1 and dist_high - 0.1. Example: medium 1, high 2 and
    /// dist 1.5 give 7 or 8.
    /// </summary>
    private IEnumerator preAttack(float t)
    {
        yield return new WaitForSeconds(t);
        dist = scr_Fight_Melee.DistanceToTarget;

        int combo = Random.Range(5, 9);
        if ((dist < scr_Fight_Melee.dist_high - 0.1f) & (dist > scr_Fight_Melee.dist_medium - 0.1f))
            combo = Random.Range(7, 9);

        scr_Fight_Melee.SetCombo(combo);
        AttackState = AStates.After_Punch;
    }

    private void Shooting()
    {
        // Stops the agent on every call, including frames spent on cooldown, until a chase or walk
        // resumes it.
        agent.Stop();
        if (isCanShoot)
        {
            // The cooldown only counts down on frames spent in Shooting. Example: speed_rate_fire
            // 0.5 at 60 fps means about 30 aiming frames per shot.
            advanceShootSettings.cur_rate_fire -= Time.deltaTime;
            if (advanceShootSettings.cur_rate_fire <= 0)
            {
                float accuracy = 0.02f;
                RaycastHit hit_shoot;
                // The shot leaves the weapon's ray start along the character's local forward,
                // offset on x and y by Utils.RandomValue(accuracy) and tipped down by 0.05, then
                // reaches up to 500 units.
                Ray ray = new Ray(advanceShootSettings.start_point_ray.position, transform.TransformDirection(Vector3.forward + new Vector3(Utils.RandomValue(accuracy), Utils.RandomValue(accuracy) - 0.05f, 0f)));
                if (Physics.Raycast(ray, out hit_shoot, 500f))
                {
                    // Cars take damage on the collider's parent, players on the collider itself.
                    Transform hitParent = hit_shoot.collider.transform.parent;
                    if (hit_shoot.collider.tag == "Player")
                    {
                        // Int range, so players take 2 to 9 and cars 2 to 4.
                        hit_shoot.collider.SendMessage("ApplyDamage", (Random.Range(2, 10)));
                        GameObject hitParticle = (GameObject)Instantiate(advanceShootSettings.decalPrefab, hit_shoot.point, Quaternion.identity); // Create a particle where the bullet ended up.
                        // Parenting keeps the hit effect attached to whatever was hit as it moves.
                        hitParticle.transform.parent = hit_shoot.transform;
                    }
					if (hit_shoot.collider.tag == "TrafficCar")
					{
						hitParent.SendMessage("ApplyDamage", (Random.Range(2, 5)));
					}



                    // A trail is drawn for any hit, while the muzzle flash and sound below play
                    // even on a miss.
                    GameObject Cur_LineRenderer = Instantiate(advanceShootSettings.lineRenderer.gameObject, transform.position, Quaternion.identity) as GameObject;
                    TrailInstance instance = Cur_LineRenderer.GetComponent<TrailInstance>();
                    instance.Calculate(hit_shoot.distance, advanceShootSettings.start_point_ray.position, hit_shoot.point);
                }

                advanceShootSettings.emittOnAttack.Emit(); // Fire coming out of weapon
                advanceShootSettings.source.Play(); //Sound

                // Resetting after the shot makes speed_rate_fire the time between shots.
                advanceShootSettings.cur_rate_fire = advanceShootSettings.speed_rate_fire;
            }
        }
    }

    /// <summary>
    /// Mode 0 follows target, and mode 1 follows targetPosition, and only while grounded. Either
    /// way the agent only plans a path; the body moves through character.Move with the agent's
    /// desiredVelocity, and a pending jump is consumed on that call.
    /// </summary>
    private void Calc_Navigation(int mode)
    {
        switch (mode)
        {
            case 0:
                    if (target != null)
                    {
                        if (!isPlayer)
                        {
                            if ((target.position - targetPos).magnitude > targetChangeTolerance)
                            {
                                targetPos = target.position;
                                agent.SetDestination(targetPos);
                            }
                            // Snaps the agent back onto the body, since the body and not the agent
                            // does the moving.
                            agent.transform.position = this.transform.position;
                            character.Move(agent.desiredVelocity, false, isJump, isAim, targetPos);
                            if (isJump)
                                isJump = false;
                        }
                        else
                        {
                            // The player's path is not updated here; the character only moves
                            // along whatever the agent already has.
                            character.Move(agent.desiredVelocity, false, isJump, isAim, targetPos);
                        }
                    }
                    else
                {
                    if (!isPlayer)
                    {
                        // Without a target the character stands still, looking at a point 100
                        // units straight ahead.
                        character.Move(Vector3.zero, false, isJump, isAim, this.transform.position + this.transform.forward * 100);
                        if (isJump)
                            isJump = false;
                    }
                }
                break;
            case 1:
                // While airborne this mode does not move the character at all and keeps the
                // pending jump.
                if (character.onGround)
                {
                        if ((targetPosition - targetPos).magnitude > targetChangeTolerance)
                        {
                            targetPos = targetPosition;
                            agent.destination = targetPos;
                        }
                        agent.transform.position = this.transform.position;
                        character.Move(agent.desiredVelocity, false, isJump, isAim, targetPos);
                        if (isJump)
                            isJump = false;
                }
                break;
        }
    }

    public void SetTarget(Transform target)
    {
        this.target = target;
    }

    /// <summary>
    /// Also drops aim and turning; see the fallback in Update for how long the null target lasts.
    /// </summary>
    public void DelTarget()
    {
        this.target = null;
        isAim = false;
        isExtraRotation = false;
    }

    /// <summary>
    /// Consumed by the next Calc_Navigation move.
    /// </summary>
    public void SetJump()
    {
        isJump = true;
    }

    /// <summary>
    /// Reaction to being hit; a null attacker means no one to fight back against.
    /// </summary>
    public void TakeDammage(Fight_Melee attacker_Fight_Melee)
    {
        switch (TypeCharacter)
        {
            case HumanType.Bandit:
				if (attacker_Fight_Melee)
				{
                    // SendMessage reaches every component on this object with a SetTarget method,
                    // so Fight_Melee's opponent is set along with this class's target.
                    gameObject.SendMessage("SetTarget", attacker_Fight_Melee.transform);
					MoveState = MStates.Attack;
				}
                break;
            case HumanType.Pedestrian:
                // Women always flee along re-enabled waypoint navigation.
                if (scr_HP_Character.curSex == Sex.female)
                {
                    MoveState = MStates.RunAway;
                    if (!scr_TSNavigation.enabled)
                        scr_TSNavigation.enabled = true;
                    if (!scr_TSTrafficAI.enabled)
                        scr_TSTrafficAI.enabled = true;
                }
                else
                {
                    // Random.Range(0, 100) gives 0 to 99, so 0 to 80 (81 of 100 outcomes) fight
                    // back when an attacker is known, and flee when none is.
                    if (Random.Range(0, 100) <= 80)
                    {
                        if (attacker_Fight_Melee)
                        {
                            gameObject.SendMessage("SetTarget", attacker_Fight_Melee.transform);
                            MoveState = MStates.Attack;
                            scr_TSTrafficAI.enabled = false;
                            scr_TSNavigation.enabled = false;
                        }
                        else
                        {
                            MoveState = MStates.RunAway;
                            if (!scr_TSNavigation.enabled)
                                scr_TSNavigation.enabled = true;
                            if (!scr_TSTrafficAI.enabled)
                                scr_TSTrafficAI.enabled = true;
                        }
                    }
                    else
                    {
                        MoveState = MStates.RunAway;
                        if (!scr_TSNavigation.enabled)
                            scr_TSNavigation.enabled = true;
                        if (!scr_TSTrafficAI.enabled)
                            scr_TSTrafficAI.enabled = true;
                    }
                }
                break;
            case HumanType.Cop:
                    // The first hit on a cop jumps cop_level to 1.5; later hits add 0.05 each.
                    // Waypoint navigation is then switched off for the chase.
                    if (UI_element.indicator_cop_level == 0)
                    {
                        UI_element.cop_level = 1.5f;
                    }
                    else
                    {
                        UI_element.cop_level += 0.05f;
                    }
					if (attacker_Fight_Melee)
					{
                    	gameObject.SendMessage("SetTarget", attacker_Fight_Melee.transform);
					}
                    MoveState = MStates.Attack;
                    scr_TSTrafficAI.enabled = false;
                    scr_TSNavigation.enabled = false;
                break;
        }
        if (isPlayer)
        {
            Debug.Log("Player take dammage");
        }
    }



    public void SetAtack(bool t)
    {
        // Idle is ignored by Update's switch, so false stops driving the character.
        MoveState = t ? MStates.Attack : MStates.Idle;
    }

    /// <summary>
    /// Blocks shooting for 1.1 s with animator layers 1 to 3 muted, then restores both.
    /// </summary>
    private IEnumerator BlockShooting()
    {
        isCanShoot = false;
        animator.SetLayerWeight(1, 0f);
        animator.SetLayerWeight(2, 0f);
        animator.SetLayerWeight(3, 0f);
        yield return new WaitForSeconds(1.1f);
        isCanShoot = true;
        animator.SetLayerWeight(1, 1f);
        animator.SetLayerWeight(2, 1f);
        animator.SetLayerWeight(3, 1f);
    }
}
