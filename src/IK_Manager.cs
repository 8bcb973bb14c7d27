/*
 * Drives the character's hand inverse kinematics from Unity's OnAnimatorIK callback, and the
 * pick-up button during a stealing mission. Each IK pass reads the animator's aiming and reload
 * flags. It computes a 0-or-1 left-hand weight from the current weapon slot's flags and pins the
 * left hand to the weapon's IK goal. It then runs the mission step, which while stealing pins both
 * hands to the stealing goals and casts two forward rays to set the button. Start fetches the
 * button, its animator and the sprites from the UI_element on the main camera, so ActiveSteal and
 * the mission step depend on Start having run.
 */
using UnityEngine;
using UnityEngine.UI;

public class IK_Manager : MonoBehaviour
{
    /// <summary>
    /// When false, OnAnimatorIK returns at once, so neither the weapon IK nor the stealing logic
    /// runs; SetUseIK sets it.
    /// </summary>
    public bool useIK;

    public float IKWeight_LH_current;
    public float IKWeight_LH_target;

    public GTA_Controller owner;

    public Animator a;

    public bool current_is_aiming;
    public bool current_is_reloading;

    [Header("Stealth----------------------")]
    public bool mission;
    [HideInInspector]
    public Image Button_Pick;
    /// <summary>
    /// Static, so every IK_Manager shares it; this class only reads it, and it picks between the
    /// pick-up branch and the put-in-car branch.
    /// </summary>
    public static bool current_is_stealing;
    private GameObject Steal_obj;
    public GameObject ButtonUP;
    public GameObject ButtonDown;

    [HideInInspector]
    public Transform IK_Goal_Stealing_LH;
    [HideInInspector]
    public Transform IK_Goal_Stealing_RH;

    public GameObject steal;
    public GameObject world;

    [HideInInspector]
    public RaycastHit _hit;
    [HideInInspector]
    public RaycastHit _hit2;
    [HideInInspector]
    public GameObject obj;

    [HideInInspector]
    public Animator anim_button_pick;
    public Sprite Sprite_Up;
    public Sprite Sprite_Down;

    void Start()
    {
        Button_Pick = Camera.main.GetComponent<UI_element>().button_PickUpDown.GetComponent<Image>();
        anim_button_pick = Button_Pick.gameObject.GetComponent<Animator>();
        Sprite_Up = Camera.main.GetComponent<UI_element>().Sprite_Up;
        Sprite_Down = Camera.main.GetComponent<UI_element>().Sprite_Down;
    }

    /// <summary>
    /// Unity calls this only when the Animator layer has its IK pass enabled.
    /// </summary>
    void OnAnimatorIK()
    {
        if (!useIK)
            return;

        // parameters from animator
        current_is_aiming = a.GetBool("aiming");
        current_is_reloading = a.GetBool("reload");
        
        // update IK state
        IKWeight_LH_current = Calculate_IKWeight_LH_target();
        
        
        
        // IK LEFT HAND
        if (!owner.Drop && owner.weapons.slots[(int)owner.weapons.currentSlot].HAS_WEAPON_OBJECT)
        {
            // The goal is written only when a weapon object is held and the owner is not dropping,
            // but the weights below are applied on every pass.
            a.SetIKPosition(AvatarIKGoal.LeftHand, GET_IKGoal_LH().position);
            a.SetIKRotation(AvatarIKGoal.LeftHand, GET_IKGoal_LH().rotation);
        }

        a.SetIKPositionWeight(AvatarIKGoal.LeftHand, Calculate_IKWeight_LH_target());
        a.SetIKRotationWeight(AvatarIKGoal.LeftHand, Calculate_IKWeight_LH_target());

        

        Move_OnAnimatorIK();
    }

    Transform GET_IKGoal_LH()
    {
        return owner.weapons.slots[(int)owner.weapons.currentSlot].WEAPON_OBJECT.IK_Goal_LeftHand;
    }

    /// <summary>
    /// Returns only 0 or 1, never a blend. Example: aiming with USE_IK_LH_NORMAL_MOVE false and
    /// USE_IK_LH_AIM_MOVE true gives 1, or 0 while layer 0 is in a transition. Aiming with
    /// USE_IK_LH_NORMAL_MOVE true falls through to the normal rule and gives 1. Reloading, or an
    /// empty slot, always gives 0.
    /// </summary>
    float Calculate_IKWeight_LH_target()
    {
        if ( !owner.weapons.slots[(int)owner.weapons.currentSlot].HAS_WEAPON_OBJECT || current_is_reloading )
            return 0;

        if (current_is_aiming) // AIMING
        {            
            if (!owner.weapons.slots[(int)owner.weapons.currentSlot].FLAGS.USE_IK_LH_NORMAL_MOVE)
            {
                if (owner.weapons.slots[(int)owner.weapons.currentSlot].FLAGS.USE_IK_LH_AIM_MOVE)
                {
                    // The hand is released for as long as base layer 0 is in a transition.
                    return a.IsInTransition(0) ? 0 : 1;
                }
                return 0;
            }
        }
        // NORMAL
        return owner.weapons.slots[(int)owner.weapons.currentSlot].FLAGS.USE_IK_LH_NORMAL_MOVE ? 1 : 0;
    }

    public void SetUseIK(bool enabled)
    {
        useIK = enabled;
    }

    void Move_OnAnimatorIK()
    {
        // Set through ActiveSteal; the pizza job's End_Mission also clears it.
        if (mission)
        {
            // This runs after the weapon IK in the same pass, so while stealing these writes
            // replace the left-hand goal and weight.
            if (current_is_stealing)
            {
                a.SetIKPosition(AvatarIKGoal.LeftHand, IK_Goal_Stealing_LH.position);
                a.SetIKRotation(AvatarIKGoal.LeftHand, IK_Goal_Stealing_LH.rotation);

                a.SetIKPositionWeight(AvatarIKGoal.LeftHand, 1f);
                a.SetIKRotationWeight(AvatarIKGoal.LeftHand, 1f);

                a.SetIKPosition(AvatarIKGoal.RightHand, IK_Goal_Stealing_RH.position);
                a.SetIKRotation(AvatarIKGoal.RightHand, IK_Goal_Stealing_RH.rotation);

                a.SetIKPositionWeight(AvatarIKGoal.RightHand, 1f);
                a.SetIKRotationWeight(AvatarIKGoal.RightHand, 1f);  
            }

            // Two forward rays start 0.2 and 0.6 units above the pivot. The low one looks for a
            // Steal-tagged object and the high one for a car. Both must hit something, or the
            // button is left as it was.
            if (Physics.Raycast(new Vector3(transform.position.x, transform.position.y + 0.2f, transform.position.z), transform.forward, out _hit))
            {
                if (Physics.Raycast(new Vector3(transform.position.x, transform.position.y + 0.6f, transform.position.z), transform.forward, out _hit2))
                {
                    if (!current_is_stealing)
                    {
                        // A Steal-tagged object closer than 1 unit shows the button with the up
                        // sprite; anything else hides it.
                        if (_hit.collider.gameObject.tag == "Steal" & _hit.distance < 1f)
                        {
                            if (Button_Pick.sprite != Sprite_Up)
                            {
                                Button_Pick.sprite = Sprite_Up;
                            }

                            anim_button_pick.SetBool("isPick", true);
                            anim_button_pick.SetBool("isHide", false);
                        }
                        else
                        {
                            anim_button_pick.SetBool("isHide", true);
                            anim_button_pick.SetBool("isPick", false);
                        }
                    }
                    else
                    {
                        if (_hit2.collider.tag == "TrafficCar")
                        {
                            // & binds tighter than |, so this reads as (parent is Car_pizza and
                            // within 2) or (parent is Car_player_6 and within 2); the hit collider
                            // must have a parent transform.
                            if (_hit2.collider.transform.parent.name == "Car_pizza" & _hit2.distance < 2f | _hit2.collider.transform.parent.name == "Car_player_6" & _hit2.distance < 2f)
                            {
                                anim_button_pick.SetBool("isPick", true);
                            }
                            else
                            {
                                anim_button_pick.SetBool("isPick", false);
                            }
                        }
                        else
                        {
                            anim_button_pick.SetBool("isPick", false);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Turning on shows the button but starts it in its Hide state, so it appears only once the ray
    /// finds a Steal object; neither branch changes current_is_stealing.
    /// </summary>
    public void ActiveSteal(bool isActive)
    {
        if (isActive)
        {
            mission = true;
            Button_Pick.gameObject.SetActive(true);
            anim_button_pick.SetBool("isHide", true);
            anim_button_pick.Play("Hide");
        }
        else
        {
            mission = false;
            Button_Pick.gameObject.SetActive(false);
        }
    }
}
