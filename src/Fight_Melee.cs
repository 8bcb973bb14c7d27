/*
 * Turns numpad button presses into melee combo chains, plays the matching attacks through the
 * Animator, and sends damage to a locked target. RecButton and SetCombo fill curButtons,
 * Compare_combination matches them as a prefix against the Combinations table, and Combos_Index
 * writes one attack type per chain link into line_Animations. Each frame Combos_Play starts the
 * link at Fist_Punch_State once isCanPunch allows it, and Event_kick frees it again.
 * Zeroing_Punch_Count is the shared timer that clears all combo state when input stops. The
 * receiving side plays its reaction in Hit_ReactionsSelf.
 */
using System;
using UnityEngine;
using System.Collections;

public class Fight_Melee : MonoBehaviour
{
	/// <summary>
	/// Base values that Hit_Reactions scales per attack type; punch types use power_punch and kick
	/// types use power_kick.
	/// </summary>
	public float power_punch;
	public float power_kick;
	/// <summary>
	/// Set in Start only when the object is tagged "Player"; it enables keyboard input, mouse
	/// targeting and UI calls.
	/// </summary>
	bool isPlayer;

	public GameObject Target;
	public GameObject[] Targets;
	public Fight_Melee Target_Fight_Melee;

	private UniCharacterControl scr_UniCharacterControl;
	private AICharacterControl scr_AICharacterControl;
	private AimPoser scr_AimPoser;
	private AimPoser.Pose aimPose;
	private AimPoser.Pose lastPose;
	private Animator anim;

	private int countButtons;
	bool isCanRec;
	/// <summary>
	/// Buttons entered so far in the current combo, up to five, with unused slots at 0.
	/// </summary>
	private int[] curButtons;
	/// <summary>
	/// Attack type for each chain link, filled as buttons match; 0 means the chain ends at that
	/// link.
	/// </summary>
	private int[] line_Animations;
	/// <summary>
	/// One row per combo string, five digits each, with 0 as padding after the last button.
	/// </summary>
	private int[,] Combinations;
	[HideInInspector]
	public float dist_low = 1.2f;
	[HideInInspector]
	public float dist_medium = 1.45f;
	[HideInInspector]
	public float dist_high = 1.65f;
	/// <summary>
	/// Refreshed by CheckDistance and RayDetecter, and read by Hit_Reactions to decide whether a
	/// hit lands with damage.
	/// </summary>
	public float DistanceToTarget;

	bool isTransformPosition;

	/// <summary>
	/// Damage for the next Send_Messages, reset to 0 after each send.
	/// </summary>
	float temp_dammage;

	[HideInInspector]
	public bool isKD;

	/// <summary>
	/// Gate for starting the next attack; cleared when one starts, set again by Event_kick or the
	/// reset timer.
	/// </summary>
	public bool isCanPunch;
	/// <summary>
	/// Chain position from 0 to 5; Combos_Play reads line_Animations at this index.
	/// </summary>
	public int Fist_Punch_State;

	public AudioClip[] audio_Hit;
	public AudioSource audio_Source;

	public Mission0 mis0;

    void Start()
	{
		this.audio_Source = base.GetComponent<AudioSource>();
		this.scr_UniCharacterControl = base.GetComponent<UniCharacterControl>();
		this.scr_AICharacterControl = base.GetComponent<AICharacterControl>();
		this.anim = base.GetComponent<Animator>();
		this.scr_AimPoser = base.GetComponent<AimPoser>();
		// Must run before any input, because it also allocates curButtons and line_Animations.
		this.LoadCombinations();
		this.isCanRec = true;

		if (base.gameObject.tag == "Player") this.isPlayer = true;
	}

	public void RecButton(int button)
	{
		// Input is dropped while a failed combo waits for its reset, or once five buttons are
		// stored.
		if (this.isCanRec && this.countButtons < 5)
		{
			this.curButtons[this.countButtons] = button;
			this.countButtons++;
			this.Compare_combination();
		}
	}

	/// <summary>
	/// Combo playback runs for any instance with buttons entered; targeting runs only for the
	/// player.
	/// </summary>
	void Update()
	{
		if (this.isPlayer)
		{
			if (Input.GetKeyDown(KeyCode.Keypad2)) this.RecButton(2);
			if (Input.GetKeyDown(KeyCode.Keypad4)) this.RecButton(4);
			if (Input.GetKeyDown(KeyCode.Keypad8)) this.RecButton(8);
			if (Input.GetKeyDown(KeyCode.Keypad6)) this.RecButton(6);
		}
		if (this.isPlayer) this.RayDetecter();
		this.CheckDistance();
		if (this.countButtons > 0) this.Combos_Play();
	}

	/// <summary>
	/// Loads row i of Combinations as if its buttons were pressed one by one, so line_Animations is
	/// built exactly as live input would build it. Padding zeros are skipped and isCanRec is not
	/// checked.
	/// </summary>
	public void SetCombo(int i)
	{
		this.countButtons = 0;
		for (int j = 0; j < this.curButtons.Length; j++)
		{
			this.curButtons[j] = this.Combinations[i, j];
			if (this.curButtons[j] != 0)
			{
				this.countButtons++;
				this.Compare_combination();
			}
		}
	}

	/// <summary>
	/// Called by animation events with the attack type. It clears Type_melee_attack and frees
	/// isCanPunch, so Combos_Play can start the next link of the chain on the following frame. The hit
	/// goes to the target only while there is one.
	/// </summary>
	public void Event_kick(int i)
	{
		// Tutorial steps advance in that scene only when the player lands attack types -13, 1, 8
		// and -10.
		if (this.isPlayer && Application.loadedLevelName == "start_scene")
		{
			if (i == -13) this.mis0.Step3();
			if (i == 1) this.mis0.Step4();
			if (i == 8) this.mis0.Step5();
			if (i == -10) this.mis0.Step6();
		}
		this.anim.SetInteger("Type_melee_attack", 0);
		this.isCanPunch = true;
		// Send_Messages reads t_kick through Hit_Reactions, so it has to be set before the send.
		this.t_kick = i;
		if (this.Target) this.Send_Messages(i);
	}

	/// <summary>
	/// Each accepted call moves Fist_Punch_State one step, up to 4, and restarts the one-second
	/// reset. The animator value is -1 for the first three kicks and -2 for the fourth. At state 4
	/// further calls do nothing until the reset runs.
	/// </summary>
	public void Kick()
	{
		if (this.isCanPunch)
		{
			switch (this.Fist_Punch_State)
			{
			case 0:
				this.isCanPunch = false;
				this.Fist_Punch_State = 1;
				this.anim.SetInteger("Fist_Punch_State", -1);
				base.StopCoroutine("Zeroing_Punch_Count");
				base.StartCoroutine("Zeroing_Punch_Count", 1f);
				break;
			case 1:
				this.isCanPunch = false;
				this.Fist_Punch_State = 2;
				this.anim.SetInteger("Fist_Punch_State", -1);
				base.StopCoroutine("Zeroing_Punch_Count");
				base.StartCoroutine("Zeroing_Punch_Count", 1f);
				break;
			case 2:
				this.isCanPunch = false;
				this.Fist_Punch_State = 3;
				this.anim.SetInteger("Fist_Punch_State", -1);
				base.StopCoroutine("Zeroing_Punch_Count");
				base.StartCoroutine("Zeroing_Punch_Count", 1f);
				break;
			case 3:
				this.isCanPunch = false;
				this.Fist_Punch_State = 4;
				this.anim.SetInteger("Fist_Punch_State", -2);
				base.StopCoroutine("Zeroing_Punch_Count");
				base.StartCoroutine("Zeroing_Punch_Count", 1f);
				break;
			}
		}
	}

	/// <summary>
	/// Works like Kick, but writes the new state 1 to 4 into the animator instead of a negative
	/// code.
	/// </summary>
	public void Punch()
	{
		if (this.isCanPunch)
		{
			switch (this.Fist_Punch_State)
			{
			case 0:
				this.isCanPunch = false;
				this.Fist_Punch_State = 1;
				// StopCoroutine by name stops earlier timers, so the reset is always counted from
				// the latest attack.
				base.StopCoroutine("Zeroing_Punch_Count");
				base.StartCoroutine("Zeroing_Punch_Count", 1f);
				break;
			case 1:
				this.isCanPunch = false;
				this.Fist_Punch_State = 2;
				base.StopCoroutine("Zeroing_Punch_Count");
				base.StartCoroutine("Zeroing_Punch_Count", 1f);
				break;
			case 2:
				this.isCanPunch = false;
				this.Fist_Punch_State = 3;
				base.StopCoroutine("Zeroing_Punch_Count");
				base.StartCoroutine("Zeroing_Punch_Count", 1f);
				break;
			case 3:
				this.isCanPunch = false;
				this.Fist_Punch_State = 4;
				base.StopCoroutine("Zeroing_Punch_Count");
				base.StartCoroutine("Zeroing_Punch_Count", 1f);
				break;
			}
			this.anim.SetInteger("Fist_Punch_State", this.Fist_Punch_State);
		}
	}

	/// <summary>
	/// After t seconds, clears the chain, button count, entered buttons and attack types. It then
	/// reopens both punching and recording. Any combo link not started in time is lost.
	/// </summary>
	IEnumerator Zeroing_Punch_Count(float t)
	{
		yield return new WaitForSeconds(t);

		this.Fist_Punch_State = 0;
		this.countButtons = 0;

		for (int i = 0; i < this.line_Animations.Length; i++)
		{
			this.curButtons[i] = 0;
			this.line_Animations[i] = 0;
		}

		this.anim.SetInteger("Type_melee_attack", 0);

		this.isCanPunch = true;
		this.isCanRec = true;
	}

	IEnumerator ZeroingAnimator(float t)
	{
		yield return new WaitForSeconds(t);

		this.anim.SetInteger("Type_melee_attack", 0);
	}

	IEnumerator for_isCanPunch(float t)
	{
		yield return new WaitForSeconds(t);

		this.isCanPunch = true;
	}

	private void Send_Message()
	{
		this.Target.SendMessage("SendAnsver", this);
	}

	public void Take_Ansver(float t_target_hp)
	{
	}

	public void Take_HP(int Type_damage, float t_HP)
	{
	}

	/// <summary>
	/// Damage is worked out first, then the target receives the attacker, the attack type and the
	/// damage, in that order. Clearing temp_dammage means a type that is out of range on a later
	/// hit sends 0.
	/// </summary>
	private void Send_Messages(int Type_damage)
	{
		this.Hit_Reactions(this.t_kick);
		this.Target.SendMessage("ApplyAttackedGameObject", this);
		this.Target.SendMessage("ApplyTypeAttack", Type_damage);
		this.Target.SendMessage("ApplyDamage", this.temp_dammage);
		this.temp_dammage = 0f;
	}

	/// <summary>
	/// Drops the target at once and stops extra rotation; the player also closes the melee target
	/// UI.
	/// </summary>
	public void Retargeting()
	{
		this.StartCoroutine("Zeroing_Punch_Count", 0);
		this.StartCoroutine("ZeroingAnimator", 0);
		this.scr_AICharacterControl.isExtraRotation = false;
		this.Target = null;

		if (this.isPlayer) Camera.main.GetComponent<UI_element>().EndTarget_Melee();
	}

	public void SetTarget(Transform t_target)
	{
		this.Target = t_target.gameObject;
		this.Target_Fight_Melee = this.Target.GetComponent<Fight_Melee>();
	}

	public void DelTarget()
	{
		this.Target = null;
	}

	private int t_kick;
	/// <summary>
	/// Checks the entered prefix against every row. Each row whose first countButtons digits all
	/// match calls Combos_Index, so later matching rows overwrite earlier ones for the same link.
	/// For example, after 2 and 4, rows "24668" and "24460" both match and set line_Animations[1]
	/// to 4. When no row matches, recording stops and everything resets after 0.3 s.
	/// </summary>
	private void Compare_combination()
	{
		bool found = false;
		int matchCount;

		for (int i = 0; i < this.Combinations.GetLength(0); i++)
		{
			matchCount = 0;

			for (int j = 0; j < this.countButtons; j++)
			{
				if (this.curButtons[j] == this.Combinations[i, j]) matchCount++;
				else break;

				if (matchCount == this.countButtons)
				{
					found = true;
					this.Combos_Index(i);
				}
			} 
		}

		if(!found)
		{
			this.isCanRec = false;
			this.StartCoroutine("Zeroing_Punch_Count", 0.3f);
		}
	}

	/// <summary>
	/// Negative indices set a single opening attack without using the table. Row indices write the
	/// attack type for the link given by countButtons. For example, 8 matches rows 4 and 7, and
	/// both set link 0 to -13.
	/// </summary>
	private void Combos_Index(int i)
	{
		switch (i)
		{
		case -3: this.line_Animations[0] = 11; break;
		case -1: this.line_Animations[0] = 9; break;
		case -2: this.line_Animations[0] = 10; break;

		case 0:
			switch (this.countButtons)
			{
			case 1: this.line_Animations[0] = 1; break;
			case 2: this.line_Animations[1] = 4; break;
			case 3: this.line_Animations[2] = -3; break;
			case 4: this.line_Animations[3] = -5; break;
			case 5: this.line_Animations[4] = -7; break;
			}
			break;
		case 1:
			switch (this.countButtons)
			{
			case 1: this.line_Animations[0] = 1; break;
			case 2: this.line_Animations[1] = 4; break;
			case 3: this.line_Animations[2] = 3; break;
			case 4: this.line_Animations[3] = -6; break;
			case 5: this.line_Animations[4] = 6; break;
			}
			break;
		case 2:
			switch (this.countButtons)
			{
			case 1: this.line_Animations[0] = 1; break;
			case 2: this.line_Animations[1] = 2; break;
			case 3: this.line_Animations[2] = 7; break;
			case 4: this.line_Animations[3] = -9; break;
			case 5: this.line_Animations[4] = 0; break;
			}
			break;
		case 3:
			switch (this.countButtons)
			{
			case 1: this.line_Animations[0] = 1; break;
			case 2: this.line_Animations[1] = 2; break;
			case 3: this.line_Animations[2] = 5; break;
			case 4: this.line_Animations[3] = -9; break;
			case 5: this.line_Animations[4] = -11; break;
			}
			break;

		case 4:
			switch (this.countButtons)
			{
			case 1: this.line_Animations[0] = -13; break;
			case 2: this.line_Animations[1] = 1; break;
			case 3: this.line_Animations[2] = 8; break;
			case 4: this.line_Animations[3] = -10; break;
			case 5: this.line_Animations[4] = 0; break;
			}
			break;
		case 5:
			switch (this.countButtons)
			{
			case 1: this.line_Animations[0] = 1; break;
			case 2: this.line_Animations[1] = 2; break;
			}
			break;
		case 6:
			switch (this.countButtons)
			{
			case 1: this.line_Animations[0] = 4; break;
			case 2: this.line_Animations[1] = 3; break;
			}
			break;
		case 7:
			switch (this.countButtons)
			{
			case 1: this.line_Animations[0] = -13; break;
			}
			break;
		case 8:
			switch (this.countButtons)
			{
			case 1: this.line_Animations[0] = -3; break;
			case 2: this.line_Animations[1] = -5; break;
			}
			break;
		}
	}

	/// <summary>
	/// The blocks do not share attack types, so each type has one reach. Types 2–8 and -6 need
	/// under 1.2, type 1 needs under 1.45, and the other kicks and type 9 need under 1.65. For
	/// example, with power_kick 50, type -10 at distance 1.5 gives 50 × 0.98 = 49. Outside its
	/// reach temp_dammage keeps its value, which is 0 after a send.
	/// </summary>
	private void Hit_Reactions(int i)
	{
		if (this.DistanceToTarget < 1.2f)
		{
			switch (i)
			{
			case -6: this.temp_dammage = this.power_kick * 0.95f; break;
			case 2: this.temp_dammage = this.power_punch * 0.83f; break;
			case 3: this.temp_dammage = this.power_punch * 0.78f; break;
			case 4: this.temp_dammage = this.power_punch * 0.82f; break;
			case 5: this.temp_dammage = this.power_punch * 0.85f; break;
			case 6: this.temp_dammage = this.power_punch * 0.9f; break;
			case 7: this.temp_dammage = this.power_punch * 0.93f; break;
			case 8: this.temp_dammage = this.power_punch * 0.93f; break;
			}
		}
		if (this.DistanceToTarget < 1.45f)
		{
			switch (i)
			{
			case 1: this.temp_dammage = this.power_punch * 0.86f; break;
			}
		}
		if (this.DistanceToTarget < 1.65f)
		{
			switch (i)
			{
			case -13: this.temp_dammage = this.power_kick * 0.93f; break;
			case -11: this.temp_dammage = this.power_kick * 0.98f; break;
			case -10: this.temp_dammage = this.power_kick * 0.98f; break;
			case -9: this.temp_dammage = this.power_kick * 0.86f; break;
			case -7: this.temp_dammage = this.power_kick * 0.98f; break;
			case -5: this.temp_dammage = this.power_kick * 0.86f; break;
			case -3: this.temp_dammage = this.power_kick * 0.86f; break;
			case -2: this.temp_dammage = this.power_kick * 0.8f; break;
			case -1: this.temp_dammage = this.power_kick * 0.8f; break;
			case 9: this.temp_dammage = this.power_kick * 0.6f; break;
			}
		}
	}

	/// <summary>
	/// Plays a random hit clip when an AudioSource exists, so audio_Hit needs at least one clip. It
	/// then turns toward the attacker through Pose.
	/// </summary>
	public void Hit_ReactionsSelf(int i, float curHP, Transform attacker_transform)
	{
		if (this.audio_Source)
		{
			this.audio_Source.clip = this.audio_Hit[UnityEngine.Random.Range(0, this.audio_Hit.Length)];
			this.audio_Source.Play();
		}
		this.Pose(attacker_transform);
		// Any positive HP plays a hit reaction, and 0 or less plays a knockout.
		if (curHP != 0f & curHP > 0f)
		{
			// Hits from behind or from the left always use the type-0 reaction, whatever the
			// attack type.
			if (this.aimPose.name == "back" | this.aimPose.name == "left")
				this.Hits(0);
			else
				this.Hits(i);
		}
		else
		{
			this.Knock_outs(i);
		}
    }

	/// <summary>
	/// Maps an attack type to an animator state name; types not listed play nothing.
	/// </summary>
	void Hits(int i)
	{
		switch (i)
                {
			case -13: anim.Play("KB_Hit_m_HighRight_Med"); break;
			case -11: anim.Play("Idle_Hit_Strong_Right"); break;
			case -10: anim.Play("Idle_Hit_Strong_Left"); break;
			case -9: anim.Play("KB_Hit_m_MidRight_Weak"); break;
			case -7: anim.Play("KB_Hit_m_HighFront_Med"); break;
			case -6: anim.Play("KB_Hit_m_MidFront_Stagger"); break;
			case -5: anim.Play("KB_Hit_m_MidLeft_Weak_Combo"); break;
			case -3: anim.Play("KB_Hit_m_MidLeft_Weak"); break;
			case -2: anim.Play("Idle_Knockdown_Right"); break;
			case -1: anim.Play("Fists_Hit_Right"); break;
			case 0: anim.Play("KB_Hit_m_HighBack_Weak"); break;
			case 1: anim.Play("KB_Hit_m_HighLeft_Weak"); break;
			case 2: anim.Play("KB_Hit_m_HighRight_Weak"); break;
			case 3: anim.Play("KB_Hit_m_LowLeft_Weak"); break;
			case 4: anim.Play("KB_Hit_m_LowRight_Weak"); break;
			case 5: anim.Play("KB_Hit_m_LowLeft_Weak"); break;
			case 6: anim.Play("KB_Hit_m_HighRight_Weak"); break;
			case 7: anim.Play("KB_Hit_p_HighUpper_Weak"); break;
			case 8: anim.Play("KB_Hit_p_HighUpper_Weak"); break;
			case 9: anim.Play("KB_Hit_m_HighRight_Weak"); break;
		}
    }

	void Knock_outs(int i)
	{
		switch (i)
		{
		case -13: anim.Play("KB_HighKO_R"); break;
		case -11: anim.Play("Idle_Knockdown_Right"); break;
		case -10: anim.Play("Idle_Knockdown_Left"); break;
		case -9: anim.Play("KB_HighKO_R"); break;
		case -7: anim.Play("KB_Hit_m_HighFront_Med"); break;
		case -6: anim.Play("KB_TopKO"); break;
		case -5: anim.Play("KB_HighKO_R"); break;
		case -3: anim.Play("KB_HighKO_R"); break;
		case -2: anim.Play("Idle_Knockdown_Right"); break;
		// Type -1 plays no knockout animation.
		case -1: break;
		case 1: anim.Play("KB_HighKO_L"); break;
		case 2: anim.Play("KB_HighKO_R"); break;
		case 3: anim.Play("KB_HighKO_L"); break;
		case 4: anim.Play("KB_HighKO_R"); break;
		case 5: anim.Play("KB_HighKO_L"); break;
		case 6: anim.Play("KB_HighKO_R"); break;
		case 7: anim.Play("KB_HighKO_R"); break;
		case 8: anim.Play("KB_HighKO_R"); break;
		case 9: anim.Play("KB_HighKO_R"); break;
        }
    }
	/// <summary>
	/// Starts the next link only when isCanPunch is set and that link has a nonzero attack type. It
	/// writes the type to the animator, advances the chain and restarts the 0.9 s reset. A chain
	/// therefore continues only if its next button was entered before the reset ran.
	/// </summary>
	private void Combos_Play()
	{
		if (this.isCanPunch)
		{
			switch (this.Fist_Punch_State)
			{
			case 0:
				if (this.line_Animations[0] != 0)
				{
					this.isCanPunch = false;
					this.Fist_Punch_State = 1;
					this.anim.SetInteger("Type_melee_attack", this.line_Animations[0]);
					base.StopCoroutine("Zeroing_Punch_Count");
					base.StartCoroutine("Zeroing_Punch_Count", 0.9f);
				}
				break;
			case 1:
				if (this.line_Animations[1] != 0)
				{
					this.isCanPunch = false;
					this.Fist_Punch_State = 2;
					this.anim.SetInteger("Type_melee_attack", this.line_Animations[1]);
					base.StopCoroutine("Zeroing_Punch_Count");
					base.StartCoroutine("Zeroing_Punch_Count", 0.9f);
				}
				break;
			case 2:
				if (this.line_Animations[2] != 0)
				{
					this.isCanPunch = false;
					this.Fist_Punch_State = 3;
					this.anim.SetInteger("Type_melee_attack", this.line_Animations[2]);
					base.StopCoroutine("Zeroing_Punch_Count");
					base.StartCoroutine("Zeroing_Punch_Count", 0.9f);
				}
				break;
			case 3:
				if (this.line_Animations[3] != 0)
				{
					this.isCanPunch = false;
					this.Fist_Punch_State = 4;
					this.anim.SetInteger("Type_melee_attack", this.line_Animations[3]);
					base.StopCoroutine("Zeroing_Punch_Count");
					base.StartCoroutine("Zeroing_Punch_Count", 0.9f);
				}
				break;
			case 4:
				if (this.line_Animations[4] != 0)
				{
					this.isCanPunch = false;
					this.Fist_Punch_State = 5;
					this.anim.SetInteger("Type_melee_attack", this.line_Animations[4]);
					base.StopCoroutine("Zeroing_Punch_Count");
					base.StartCoroutine("Zeroing_Punch_Count", 0.9f);
				}
				break;
			}
		}
	}

	private void CheckDistance()
	{
		// Works only while a target exists, the animator is aiming and no attack type is active.
		if (this.Target && this.anim.GetBool("aiming") && this.anim.GetFloat("MType_Attack") == 0f)
		{
			this.DistanceToTarget = Vector3.Distance(this.transform.position, this.Target.transform.position);
			// Target is the target position minus 1.6 times the offset to it, which lies 0.6 of
			// the gap on the far side of this body. With self at x=0 and target at x=0.5 that is
			// x=-0.3. With t = 3·deltaTime, about 0.05 at 60 fps, the body drifts back each frame
			// until it is 1 m away.
			if (this.DistanceToTarget < 1f) this.transform.position = Vector3.Lerp(this.transform.position, this.Target.transform.position - (this.Target.transform.position - this.transform.position) * 1.6f, Time.deltaTime * 3f);
		}
	}

	private void LoadCombinations()
	{
		// Each string is one combo in numpad digits, and a '0' marks the end of the buttons.
		string[] combo =
		{
			"24668",
			"24460",
			"22460",
			"22468",
			"82480",
			"22000",
			"44000",
			"88000",
			"66000",
		};

		this.Combinations = new int[combo.Length, 5];

		for (int i = 0; i < combo.Length; i++)
		{
			// Each character becomes one column, so "24668" fills a row with 2,4,6,6,8.
			int.TryParse(combo[i].Substring(0, 1), out this.Combinations[i, 0]);
			int.TryParse(combo[i].Substring(1, 1), out this.Combinations[i, 1]);
			int.TryParse(combo[i].Substring(2, 1), out this.Combinations[i, 2]);
			int.TryParse(combo[i].Substring(3, 1), out this.Combinations[i, 3]);
			int.TryParse(combo[i].Substring(4, 1), out this.Combinations[i, 4]);
		}
		this.curButtons = new int[5];
		this.line_Animations = new int[5];

	}

	private void RayDetecter()
	{
		// Click targeting works only while the move parameter is 0; moving turns the aiming
		// override and extra rotation off.
		if (this.anim.GetFloat("MType_Move") == 0)
		{
			this.scr_UniCharacterControl.isIgnore_GTA_Controller_Aiming = true;
			if (Input.GetKeyDown(KeyCode.Mouse0))
			{
				RaycastHit hit;
				// The ray runs from the camera through the cursor for up to 50 units, but locking
				// also needs the hit enemy within 8 units.
				if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 50f))
				{
					if (hit.collider.tag == "AI_enemy")
					{
						this.DistanceToTarget = Vector3.Distance(this.transform.position, hit.collider.transform.position);
						if (this.DistanceToTarget <= 8f)
						{
							this.Target = hit.collider.gameObject;
							this.Target_Fight_Melee = this.Target.GetComponent<Fight_Melee>();
							// SendMessage reaches every component on this object with a SetTarget
							// method, this one included.
							base.gameObject.SendMessage("SetTarget", hit.collider.transform);
							this.StartCoroutine("Zeroing_Punch_Count", 0);
							Camera.main.SendMessage("HideUnhide_Panels", 1);
							this.Pose(this.Target.transform);
							
							// The direction to the target picks the turn speed. Back, left and
							// right also pause root motion for 1.5 s.
							switch (this.aimPose.name)
							{
							case "front":
								this.scr_AICharacterControl.isExtraRotation = true;
								this.scr_AICharacterControl.speed_ExtraRotations = 7.5f;
								break;
							case "back":
								this.StartCoroutine("Restore_ApplyRootMotion", 1.5f);
								this.scr_AICharacterControl.isExtraRotation = true;
								this.scr_AICharacterControl.speed_ExtraRotations = 11.5f;
								// With default values this means within 1.25. Link 0 is set to
								// type 9 and Combos_Play is called directly, because countButtons
								// stays 0 and Update would not play it. It starts only if
								// isCanPunch is set and the chain is at 0.
								if(this.DistanceToTarget <= this.dist_medium - 0.2f)
								{
									this.Combos_Index(-1);
									this.Combos_Play();
								}
								break;
							case "left":
								this.StartCoroutine("Restore_ApplyRootMotion", 1.5f);
								this.scr_AICharacterControl.isExtraRotation = true;
								this.scr_AICharacterControl.speed_ExtraRotations = 7.5f;
								break;
							case "right":
								this.StartCoroutine("Restore_ApplyRootMotion", 1.5f);
								this.scr_AICharacterControl.isExtraRotation = true;
								this.scr_AICharacterControl.speed_ExtraRotations = 7.5f;
								break;
							}
						}
					}
				}
			}
		}
		else
		{
			this.scr_AICharacterControl.isExtraRotation = false;
			this.scr_UniCharacterControl.isIgnore_GTA_Controller_Aiming = false;
		}
	}

	/// <summary>
	/// Turns root motion off for the given time, then turns it back on and sets the extra rotation
	/// speed to 5.
	/// </summary>
	IEnumerator Restore_ApplyRootMotion(float time)
	{
		this.scr_UniCharacterControl.isApplyRootMotion = false;
		yield return new WaitForSeconds(time);
		this.scr_UniCharacterControl.isApplyRootMotion = true;
		this.scr_AICharacterControl.speed_ExtraRotations = 5f;
	}

	private void Pose(Transform t_target)
	{
		// Measures from a point one up-vector above this body to the same point on the target. The
		// result is made local so AimPoser can tell front, back, left and right.
		Vector3 lookDir = t_target.position + t_target.up - (this.transform.position + this.transform.up);
		Vector3 localLookDir = this.transform.InverseTransformDirection(lookDir);
		this.aimPose = this.scr_AimPoser.GetPose(localLookDir);
		// The pose is only activated when it changes, and lastPose keeps the last one set.
		if (this.aimPose != this.lastPose)
		{
			this.scr_AimPoser.SetPoseActive(this.aimPose);
			this.lastPose = this.aimPose;
		}
	}
		
}
