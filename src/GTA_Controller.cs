using UnityEngine;
using System.Collections;

//управление игроком: оси движения, кнопки UI, смена оружия, стрельба, патроны
public class GTA_Controller : MonoBehaviour
{
	public bool IS_AIMING; //кнопка прицела
	public bool RUN_WALK; //true - бег, false - шаг
	public bool JUMP; //одноразовый: сбрасывается после передачи в Move
	[HideInInspector]
	public bool update_ammo; //UI_element: есть патроны в UI_element.ammunition_*
	[HideInInspector]
	public bool Drop; //падение после выхода из машины на ходу
	public float dropTime = 2f;
	public float useDistance = 3.5f; //с какого расстояния можно сесть в машину
	public float reloadTime = 1.5f;
	public float damage = 20f; //урон пули (ракета РПГ бьёт сама, Rrojectile)
	public Animator a;
	public Renderer body_renderer;
	public Transform weapon_bon;
	public GTA_WeaponManager weapons;
	[HideInInspector]
	public UniCharacterControl scr_UniCharacterControl;
	[HideInInspector]
	public Mission0 mis0;
	Fight_Melee scr_Fight_Melee;
	UI_element scr_UI_element;
	select_control scr_select_control;

	//патронов в обойме ствола N (слоты 1..7), как при покупке
	static readonly int[] clipSize = { 0, 12, 30, 8, 6, 30, 30, 1 };

	void Awake()
	{
		if (!a)
			a = GetComponent<Animator>();
		if (!weapons)
			weapons = GetComponentInChildren<GTA_WeaponManager>();
		scr_UniCharacterControl = GetComponent<UniCharacterControl>();
		scr_Fight_Melee = GetComponent<Fight_Melee>();
	}

	void Start()
	{
		scr_UI_element = Camera.main.GetComponent<UI_element>();
		scr_select_control = Camera.main.GetComponent<select_control>();
		Select(0);
	}

	void Update()
	{
		if (update_ammo)
			Update_Ammo();
		if (scr_select_control)
			Near_Car();

		Vector3 move = Vector3.zero;
		Vector3 lookPos = transform.position + transform.forward * 100f;
		if (!Drop)
		{
			float h = Input.GetAxis("Horizontal");
			float v = Input.GetAxis("Vertical");
			// оси относительно камеры, по земле
			Transform cam = Camera.main ? Camera.main.transform : transform;
			Vector3 forward = cam.forward;
			forward.y = 0f;
			Vector3 right = cam.right;
			right.y = 0f;
			move = forward.normalized * v + right.normalized * h;
			if (cam != transform)
				lookPos = cam.position + cam.forward * 100f;
		}
		scr_UniCharacterControl.movingСurSpeed = RUN_WALK ? scr_UniCharacterControl.advancedSettings.movingRunSpeed : scr_UniCharacterControl.advancedSettings.movingWalkSpeed;
		// с кулаками стойка держится, пока выбран противник
		bool melee = scr_Fight_Melee && scr_Fight_Melee.Target;
		scr_UniCharacterControl.Move(move, false, JUMP, IS_AIMING || melee, lookPos);
		JUMP = false;
	}

	//пешком рядом с машиной: её занимает кнопка USE (select_control.button_USE)
	void Near_Car()
	{
		GameObject near = null;
		float nearest = useDistance;
		foreach (CarControl car in FindObjectsOfType<CarControl>())
		{
			float d = Vector3.Distance(car.transform.position, transform.position);
			if (d < nearest)
			{
				nearest = d;
				near = car.gameObject;
			}
		}
		scr_select_control.control_object = near;
		scr_select_control.button_use.SetActive(near != null);
	}

	//следующий купленный ствол; после последнего - снова кулаки
	public void Update_WeaponSelection_next()
	{
		int i = (int)weapons.currentSlot;
		do
			i = (i + 1) % weapons.slots.Length;
		while (i != 0 && !Owned(i));
		Select(i);
	}

	void Select(int i)
	{
		weapons.currentSlot = (GTA_WeaponManager.Slot)i;
		weapons.ShowCurrent();
		float type = i == 0 ? 0f : 1f;
		a.SetFloat("MType_Move", type);
		a.SetFloat("MType_Attack", type);
		a.SetFloat("MType_Reload", type);
		if (i > 0 && i < clipSize.Length)
			LoadClip(i);
		// с кулаками огня нет: без button_fire миссии дают брать груз
		scr_UI_element.button_fire.gameObject.SetActive(i > 0);
		for (int n = 0; n < scr_UI_element.image_icon_weapon.Length; n++)
			scr_UI_element.image_icon_weapon[n].SetActive(n == i);
		Show_Ammo();
	}

	//запас|обойма выбранного ствола, как в магазине меню (UI_Menu)
	void Show_Ammo()
	{
		int i = (int)weapons.currentSlot;
		scr_UI_element.text_ammunition.text = i == 0 ? "" : PlayerPrefs.GetInt("ammunition_GUN_" + i) + "|" + PlayerPrefs.GetInt("CLIP_GUN_" + i);
	}

	//UI_element.button_fire: выстрел из обоймы, с пустой обоймой - перезарядка из запаса
	public void Fire()
	{
		if (a.GetBool("reload"))
			return;
		int i = (int)weapons.currentSlot;
		int clip = PlayerPrefs.GetInt("CLIP_GUN_" + i);
		if (clip == 0)
		{
			if (PlayerPrefs.GetInt("ammunition_GUN_" + i) > 0)
				StartCoroutine(Reload(i));
			return;
		}
		PlayerPrefs.SetInt("CLIP_GUN_" + i, clip - 1);
		weapons.AttackEffectEvent();
		scr_UI_element.size_aim += 10f; //прицел раздувается, UI_element сводит обратно
		if (weapons.currentSlot == GTA_WeaponManager.Slot.RPG)
			Instantiate(weapons.rocket, weapon_bon.position, transform.rotation);
		else
		{
			// пуля - луч вперёд из руки, как у полицейских (AI_police); урон машине - её корню
			RaycastHit hit;
			if (Physics.Raycast(weapon_bon.position, transform.forward, out hit, 500f))
			{
				if (hit.collider.tag == "AI_enemy")
					hit.collider.SendMessage("ApplyDamage", damage);
				if (hit.collider.tag == "TrafficCar")
					hit.collider.transform.parent.SendMessage("ApplyDamage", damage);
			}
		}
		Show_Ammo();
	}

	IEnumerator Reload(int n)
	{
		a.SetBool("reload", true); // IK_Manager отпускает левую руку
		yield return new WaitForSeconds(reloadTime);
		a.SetBool("reload", false);
		LoadClip(n);
		Show_Ammo();
	}

	bool Owned(int i)
	{
		// buy_gun в UI_element - копия PlayerPrefs, до его Start ещё пустая
		return i == 0 || PlayerPrefs.GetInt("buy_gun_" + i) == 1 || (scr_UI_element && i < scr_UI_element.buy_gun.Length && scr_UI_element.buy_gun[i] == 1);
	}

	//подобранные/купленные патроны - в запас ammunition_GUN_N, затем дозарядка обойм
	void Update_Ammo()
	{
		int[] got = { 0, UI_element.ammunition_HANDGUN, UI_element.ammunition_SUBMACHINEGUN, UI_element.ammunition_SHOTGUN,
			UI_element.ammunition_DAO_12, UI_element.ammunition_RIFLE, UI_element.ammunition_M16, UI_element.ammunition_HEAVY };
		for (int n = 1; n < got.Length; n++)
		{
			if (got[n] > 0)
				PlayerPrefs.SetInt("ammunition_GUN_" + n, PlayerPrefs.GetInt("ammunition_GUN_" + n) + got[n]);
			if (Owned(n))
				LoadClip(n);
		}
		UI_element.ammunition_HANDGUN = 0;
		UI_element.ammunition_SUBMACHINEGUN = 0;
		UI_element.ammunition_SHOTGUN = 0;
		UI_element.ammunition_DAO_12 = 0;
		UI_element.ammunition_RIFLE = 0;
		UI_element.ammunition_M16 = 0;
		UI_element.ammunition_HEAVY = 0;
		update_ammo = false;
		Show_Ammo();
	}

	//CLIP_GUN_N пишет только этот класс: патроны переходят из запаса в обойму
	void LoadClip(int n)
	{
		int clip = PlayerPrefs.GetInt("CLIP_GUN_" + n);
		int ammo = PlayerPrefs.GetInt("ammunition_GUN_" + n);
		int take = Mathf.Min(clipSize[n] - clip, ammo);
		if (take <= 0)
			return;
		PlayerPrefs.SetInt("CLIP_GUN_" + n, clip + take);
		PlayerPrefs.SetInt("ammunition_GUN_" + n, ammo - take);
	}

	//select_control: выход из машины быстрее 20 км/ч - падаем, потом встаём
	public IEnumerator Drop_start()
	{
		Drop = true;
		scr_UniCharacterControl.DropFunction(true, true);
		yield return new WaitForSeconds(dropTime);
		scr_UniCharacterControl.DropFunction(false, false);
		GetComponent<CapsuleCollider>().isTrigger = false;
		GetComponent<Rigidbody>().isKinematic = false;
		Drop = false;
	}
}
