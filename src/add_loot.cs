/*
 * A pickup item that lays itself flat and lifts above its spawn point. On its first trigger
 * contact it grants money, one random ammo type or a weapon, then destroys itself. It reports the
 * grant through UI_element's static fields and enable_add_loot, which the HUD turns into a message
 * on its next Update.
 */
using UnityEngine;

public class add_loot : MonoBehaviour {

	public bool money;
	public bool ammunition;
	public bool ak47;
	public bool glock18;

	void Start () {

		transform.rotation = Quaternion.Euler(90f,0f,0f);
		if(ammunition){
			transform.position = new Vector3(transform.position.x,transform.position.y + 0.3f,transform.position.z);
		}
		else{
			transform.position = new Vector3(transform.position.x,transform.position.y + 1.1f,transform.position.z);
		}
		// Weapon pickups stay; money and ammo pickups vanish after 15 seconds.
		if((!ak47)&(!glock18)){
			Destroy(gameObject, 15f);
		}

	}

	/// <summary>
	/// Any collider entering the trigger collects the pickup.
	/// </summary>
	void OnTriggerEnter(Collider col) { 

		// Adds 10 to 29 directly to the stored balance; the HUD reports the gap from its counter.
		if(money){PlayerPrefs.SetInt("pl_m",PlayerPrefs.GetInt("pl_m") + Random.Range(10,30));}
		
		if(ammunition){
			// One of seven types gets an amount and the rest are zeroed, so the HUD message names
			// only that type. Integer Random.Range excludes its maximum, so e.g. a handgun pickup
			// gives 5 to 19.
			int ammoType = Random.Range(0,7);
			UI_element.ammunition_HANDGUN = (ammoType == 0)?Random.Range(5,20):0;
			UI_element.ammunition_SUBMACHINEGUN = (ammoType == 1)?Random.Range(5,20):0;
			UI_element.ammunition_SHOTGUN = (ammoType == 2)?Random.Range(5,10):0;
			UI_element.ammunition_DAO_12 = (ammoType == 3)?Random.Range(5,10):0;
			UI_element.ammunition_RIFLE = (ammoType == 4)?Random.Range(5,20):0;
			UI_element.ammunition_M16 = (ammoType == 5)?Random.Range(5,20):0;
			UI_element.ammunition_HEAVY = (ammoType == 6)?Random.Range(1,3):0;
		}
		if(ak47){
			PlayerPrefs.SetInt("buy_gun_5",1);
				UI_element.ammunition_RIFLE = 30;
			// Also marks the slot owned in the HUD's array, which is otherwise loaded only at
			// start and after purchases.
			Camera.main.GetComponent<UI_element>().buy_gun[5] = 1;
		}
		if(glock18){
			PlayerPrefs.SetInt("buy_gun_1",1);
				UI_element.ammunition_HANDGUN = 12;
			Camera.main.GetComponent<UI_element>().buy_gun[1] = 1;
		}
		UI_element.enable_add_loot = true;
		Destroy(this.gameObject);
	}
}
