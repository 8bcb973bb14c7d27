/*
 * Tracks a character's health, applies ordinary hits and knockdowns, and runs its death and reuse
 * sequence. An attacker's Fight_Melee and an attack type can be stored first through
 * ApplyAttackedGameObject and ApplyTypeAttack. ApplyDamage then uses them and clears the attacker
 * at its end, so each hit needs them set again. For a player, health lives in UI_element.HP_player
 * and is copied in before a hit and written back after it. When health reaches zero, DeadBot
 * untags the object and starts Dead, which drops loot, raises the cop wanted level or reports a
 * bandit to its parent, and after 8 seconds resets pedestrians and cops and deactivates them.
 */
using UnityEngine;
using System.Collections;

public class HP_Character : MonoBehaviour 
{
	public HumanType TypeCharacter;
	public Sex curSex;
	public float maxHP;//Максимальное количество ХП
	public float curHP;//Текущее количество ХП
	GameObject AttackedGameObject;//сущность атакующего объекта ?
	bool dead;//статус об передаче урона
	Fight_Melee scr_Fight_melee;
	Fight_Melee scr_Attaked_Fight_melee;
	AICharacterControl scr_AICharacterControl;
	Transform my_transform;
	
	[Tooltip("Индекс бандита, отправляется на родителя. ДЛЯ МИССИЙ")]
	public int bandit_index;
	
	public Transform resp;
	
	string objTag;
	int objLayer;
	/// <summary>
	/// Set by ApplyTypeAttack, passed to Hit_ReactionsSelf on the next ordinary hit, then reset to
	/// 0.
	/// </summary>
	int AttackType;
	bool isPlayer;
	
	Collider colliderCharacter;
	
	void Awake()
	{
		my_transform = transform;
		scr_Fight_melee = GetComponent<Fight_Melee>();
		scr_AICharacterControl = GetComponent<AICharacterControl>();
		colliderCharacter = GetComponent<Collider>();
		// Tag and layer are saved before the switch below can change them for bandits, so Dead can
		// restore them when it resets a pedestrian or cop.
		objTag = gameObject.tag;
		objLayer = gameObject.layer;
		
		if (objTag == "Player")
        {
            isPlayer = true;
        }
        else
        {
            isPlayer = false;
        }

		switch(TypeCharacter)
		{
		case HumanType.Player:
		
		break;

		case HumanType.Bandit:
            // Bandits in start_scene stay untagged; elsewhere they get the AI_enemy tag, and in
            // every scene they go to layer 10.
            gameObject.tag = (Application.loadedLevelName == "start_scene") ? "Untagged" : "AI_enemy";
            gameObject.layer = 10;
		break;
		}
	}
	
	void Update()
	{
		switch(TypeCharacter)
		{
		case HumanType.Player:
			// A player's death is read from the shared UI value, and dead makes the kinematic
			// switch happen only once.
			if(UI_element.HP_player <= 0 & !dead)
			{
				GetComponent<Rigidbody>().isKinematic = true;
				
				dead = true;
			}
		break;
		}
	}
	
	void Select_Target()
	{
	}
	
	void ApplyAttackedGameObject(Fight_Melee t_Fight_Melee)
	{
		scr_Attaked_Fight_melee = t_Fight_Melee;
	}
	
	void ApplyTypeAttack(int i)
	{
        AttackType = i;
	}
	
	void ApplyDamage(float damage)
	{
		// The player's health is UI_element.HP_player (medicine and shots change it there).
		if(isPlayer) curHP = UI_element.HP_player;
		// A character already at 0 or below takes no damage and DeadBot is not called again, but
		// the attacker is still cleared at the end.
		if(curHP > 0)
		{

			// 99 is handled as a knockdown with a fixed loss instead of its value. A non-player at
			// 30 drops to -10, is clamped to 0, and then dies below.
			if(damage == 99)
			{
				if(isPlayer)
				{
					curHP = curHP-10;
				}
				else
				{
					curHP = curHP-40;
				}
				// The clamp is to 0..100 whatever maxHP holds.
				curHP = Mathf.Clamp(curHP, 0, 100);
				
				GetComponent<Rigidbody>().useGravity = false;
				
				colliderCharacter.enabled = false;
				// Collider stays off until drop_false re-enables it after 2.5 s, if still alive.
				StartCoroutine(drop_false());
				
				scr_AICharacterControl.animator.SetBool("isStandup",true);
				
				if(isPlayer)
				{
					StartCoroutine(drop_weights());
					
					UI_element.HP_player = (int)curHP;
				}
				
				if(TypeCharacter == HumanType.Cop)
				{
					scr_AICharacterControl.TakeDammage(null);
				}
				
				if(TypeCharacter == HumanType.Pedestrian)
				{
					scr_AICharacterControl.character.movingСurSpeed = scr_AICharacterControl.character.advancedSettings.movingRunSpeed;
				}

			}
			else if(damage != 0)
			{
                // The cast drops the fraction: 12.7 damage on 50 leaves 38.
                curHP = curHP - (int)damage;

                curHP = Mathf.Clamp(curHP, 0, 100);

                // In start_scene an ordinary hit never takes a player below 75, so 60 becomes 75;
                // otherwise the value is truncated to a whole number.
                curHP = ((isPlayer && Application.loadedLevelName == "start_scene") && curHP < 75) ? 75 : (int)curHP;

				// The attacker passed here is null if none was set before this hit.
				scr_AICharacterControl.TakeDammage(scr_Attaked_Fight_melee);

				if(isPlayer)
				{
					UI_element.HP_player = (int)curHP;
				}
				
				if(scr_Attaked_Fight_melee)
				{
					scr_Fight_melee.Hit_ReactionsSelf(AttackType,curHP,scr_Attaked_Fight_melee.transform);
					
					// Stopping and starting BlockShooting by name restarts its timing on every hit
					// from a known attacker.
					scr_AICharacterControl.StopCoroutine("BlockShooting");
					scr_AICharacterControl.StartCoroutine("BlockShooting");
				}

                AttackType = 0;
            }

			if(curHP <= 0 )
			{
				DeadBot();
			}
		}
		// Cleared so that a later hit without a fresh attacker is treated as having none.
		scr_Attaked_Fight_melee = null;
	}
	
	public void DeadBot()
	{
		if(scr_Attaked_Fight_melee)
		{
			scr_Attaked_Fight_melee.Retargeting();
		}
		
		gameObject.tag = "Untagged";
		gameObject.layer = 0;
		StartCoroutine("Dead");
	}
	
	void SendAnsver(Fight_Melee t_scr)
	{
		t_scr.Take_Ansver(curHP);
	}
	
	void OnEnable()
	{
		if(TypeCharacter == HumanType.Pedestrian)
		{
			scr_AICharacterControl.MoveState = AICharacterControl.MStates.Walking;
			scr_AICharacterControl.character.movingСurSpeed = scr_AICharacterControl.character.advancedSettings.movingWalkSpeed;
		}
		
		StartCoroutine("FreezeRotation");
		// A body back from the pool drops the combo it died in; its fists wait for the clear.
		scr_Fight_melee.isCanPunch = false;
		scr_Fight_melee.StartCoroutine("Zeroing_Punch_Count", 0);
	}
	
	IEnumerator FreezeRotation()
	{
		// After a short wait, the body is levelled to its yaw alone and then physics rotation is
		// locked.
		yield return new WaitForSeconds(0.001f);
		transform.rotation = Quaternion.Euler(0,transform.rotation.eulerAngles.y,0);
		GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
	}
	
	IEnumerator Dead()
	{
		
		scr_AICharacterControl.animator.SetBool("drop",true);
		scr_AICharacterControl.animator.SetBool("isStandup",false);
		// Dead starts inside ApplyDamage before the attacker is cleared, and it runs at once up to
		// its first yield. This check therefore still sees the attacker of the killing hit.
		if(scr_Attaked_Fight_melee)
		{
			scr_AICharacterControl.character.DropFunction(true,false);
		}
		else
		{
			scr_AICharacterControl.character.DropFunction(true,true);
		}
		
		scr_AICharacterControl.MoveState = AICharacterControl.MStates.Dead;
		scr_AICharacterControl.AttackState = AICharacterControl.AStates.Null;
		
		scr_Fight_melee.isCanPunch = false;
		scr_Fight_melee.StopCoroutine("Zeroing_Punch_Count");
		scr_Fight_melee.StopCoroutine("ZeroingAnimator");
		
		colliderCharacter.enabled = false;
		GetComponent<Rigidbody>().isKinematic = true;
		
		scr_AICharacterControl.agent.destination = Vector3.zero;
		scr_AICharacterControl.isExtraRotation = false;
		
		switch(TypeCharacter)
		{
		case HumanType.Pedestrian:
			Instantiate(scr_AICharacterControl.advanceShootSettings.loot_money, transform.position + new Vector3(Random.Range(0,1f),0.2f,Random.Range(0,1f)), Quaternion.identity);
		break;

		case HumanType.Cop:
			Instantiate(scr_AICharacterControl.advanceShootSettings.loot_ammo, transform.position + new Vector3(Random.Range(0,1f), 0.2f, Random.Range(0,1f)), Quaternion.identity);
			#region cop_wanted_logics
			// A cop kill adds less wanted level the higher the indicator: 1.5 adds 1, 2.5 adds
			// 0.35, 3.5 adds 0.2, and 4 or more adds 0.1; below 1 it adds nothing.
			if(UI_element.indicator_cop_level >= 1 & UI_element.indicator_cop_level < 2)
			{
				UI_element.cop_level += 1;
			}
			if(UI_element.indicator_cop_level >= 2 & UI_element.indicator_cop_level < 3)
			{
				UI_element.cop_level += 0.35f;
			}
			if(UI_element.indicator_cop_level >= 3 & UI_element.indicator_cop_level < 4)
			{
				UI_element.cop_level += 0.2f;
			}
			if(UI_element.indicator_cop_level >= 4)
			{
				UI_element.cop_level += 0.1f;
			}
			#endregion
		break;

		case HumanType.Bandit:
			scr_Fight_melee.enabled = false;
			
			if(transform.parent)
			{
				// The parent receives this bandit's index through CheckBots.
				transform.parent.SendMessage("CheckBots",bandit_index);
				
				tag = "Untagged";
			}
		break;
		}
		
		// The body stays down for 8 seconds; bandits and players are left as they are after this.
		yield return new WaitForSeconds(8);
		
		switch(TypeCharacter)
		{
		case HumanType.Pedestrian:
			scr_AICharacterControl.MoveState = AICharacterControl.MStates.Walking;
			scr_AICharacterControl.AttackState = AICharacterControl.AStates.Determination;
			scr_AICharacterControl.scr_TSTrafficAI.enabled = true;
			scr_AICharacterControl.scr_TSNavigation.enabled = true;
			scr_Fight_melee.Retargeting();
		break;

		case HumanType.Cop:
			scr_AICharacterControl.MoveState = AICharacterControl.MStates.Walking;
			scr_AICharacterControl.AttackState = AICharacterControl.AStates.Determination;
			scr_AICharacterControl.scr_TSTrafficAI.enabled = true;
			scr_AICharacterControl.scr_TSNavigation.enabled = true;
		break;
		}
		
		if(gameObject && TypeCharacter != HumanType.Bandit && TypeCharacter != HumanType.Player)
		{
			
			scr_AICharacterControl.animator.SetBool("drop",false);
			
			scr_AICharacterControl.character.DropFunction(false,false);
			
			gameObject.tag = objTag;
			gameObject.layer = objLayer;
			
			scr_Fight_melee.isCanPunch = true;
			
			GetComponent<Rigidbody>().isKinematic = false;
			
			colliderCharacter.enabled = true;

			scr_AICharacterControl.isAim = false;
			scr_AICharacterControl.character.animator.Play("Idle");
            
			// The body is moved 1000 units up and restored to maxHP before deactivation, so the
			// next enable starts at full health.
			my_transform.position = new Vector3(my_transform.position.x, my_transform.position.y + 1000, my_transform.position.z);
			my_transform.rotation = Quaternion.Euler(0,0,0);
			curHP = maxHP;
			scr_AICharacterControl.animator.SetBool("isStandup",true);
			scr_Fight_melee.StopCoroutine("Zeroing_Punch_Count");
			scr_Fight_melee.StopCoroutine("ZeroingAnimator");
            
			gameObject.SetActive(false);
		}
		
	}
	
	IEnumerator drop_false()
	{
		// Like Dead, this runs synchronously up to its yield inside ApplyDamage, so it sees the
		// attacker before it is cleared.
		if(scr_Attaked_Fight_melee)
		{
			scr_AICharacterControl.character.DropFunction(true,false);
		}
		else
		{
			scr_AICharacterControl.character.DropFunction(true,true);
		}
			
		GetComponent<Rigidbody>().isKinematic = true;
		
		yield return new WaitForSeconds(2.5f);
		
		// A character dead by now stays down.
		if(curHP <= 0)
		yield break;
		
		scr_AICharacterControl.character.DropFunction(false,false);
		
		GetComponent<Rigidbody>().isKinematic = false;
		
		colliderCharacter.enabled = true;
	}
	
	IEnumerator drop_weights()
	{
		if(scr_AICharacterControl.scr_IK_Manager)
		{
			scr_AICharacterControl.scr_IK_Manager.useIK = false;
		}
		
		scr_AICharacterControl.animator.SetLayerWeight(1,0);
		scr_AICharacterControl.animator.SetLayerWeight(2,0);
		scr_AICharacterControl.animator.SetLayerWeight(3,0);
		
		// drop_weights starts before the death check in ApplyDamage, so a knockdown that takes the
		// player to 0 clears isStandup here at once.
		if(curHP <= 0)
		{
		scr_AICharacterControl.animator.SetBool("isStandup",false);
		}
		
		yield return new WaitForSeconds(2.5f);
		
		// IK and animator layers 1 to 3 come back only if the player is still alive after 2.5
		// seconds.
		if(curHP > 0)
		{
			if(scr_AICharacterControl.scr_IK_Manager)
            {
                scr_AICharacterControl.scr_IK_Manager.useIK = true;
            }
			scr_AICharacterControl.animator.SetLayerWeight(1,1);
			scr_AICharacterControl.animator.SetLayerWeight(2,1);
			scr_AICharacterControl.animator.SetLayerWeight(3,1);
		}
	}
}
