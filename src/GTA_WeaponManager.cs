using UnityEngine;

//слоты оружия игрока (0 - кулаки) и эффект выстрела оружия бандита
public class GTA_WeaponManager : MonoBehaviour
{
	//номер слота = номер ствола в buy_gun_N / ammunition_GUN_N
	public enum Slot { Fists, Glock, Uzi, Pump, Dao12, AK47, M4, RPG }

	[System.Serializable]
	public class WeaponObject
	{
		public GameObject MODEL; //модель в руке
		public Transform IK_Goal_LeftHand; //куда IK ставит левую руку
	}

	[System.Serializable]
	public class Flags
	{
		public bool USE_IK_LH_NORMAL_MOVE;
		public bool USE_IK_LH_AIM_MOVE;
	}

	[System.Serializable]
	public class WeaponSlot
	{
		public bool HAS_WEAPON_OBJECT;
		public WeaponObject WEAPON_OBJECT = new WeaponObject();
		public Flags FLAGS = new Flags();
	}

	public WeaponSlot[] slots;
	public Slot currentSlot;
	public GameObject muzzleFlash; //вспышка у ствола
	public float flashTime = 0.05f;
	public GameObject rocket; //снаряд слота RPG (Rrojectile)

	void Awake()
	{
		// у каждого значения Slot есть свой слот, чтобы slots[(int)currentSlot] всегда был
		int n = System.Enum.GetValues(typeof(Slot)).Length;
		if (slots == null || slots.Length < n)
		{
			WeaponSlot[] all = new WeaponSlot[n];
			for (int i = 0; i < n; i++)
				all[i] = slots != null && i < slots.Length && slots[i] != null ? slots[i] : new WeaponSlot();
			slots = all;
		}
		// модель без точки для руки IK_Manager взять не сможет
		foreach (WeaponSlot s in slots)
			s.HAS_WEAPON_OBJECT = s.WEAPON_OBJECT != null && s.WEAPON_OBJECT.MODEL && s.WEAPON_OBJECT.IK_Goal_LeftHand;
		if (muzzleFlash)
			muzzleFlash.SetActive(false);
	}

	//показывает модель текущего слота, остальные прячет
	public void ShowCurrent()
	{
		for (int i = 0; i < slots.Length; i++)
			if (slots[i].HAS_WEAPON_OBJECT)
				slots[i].WEAPON_OBJECT.MODEL.SetActive(i == (int)currentSlot);
	}

	//вызывается при каждом выстреле
	public void AttackEffectEvent()
	{
		if (!muzzleFlash)
			return;
		muzzleFlash.SetActive(true);
		CancelInvoke("HideFlash");
		Invoke("HideFlash", flashTime);
	}

	void HideFlash()
	{
		muzzleFlash.SetActive(false);
	}
}
