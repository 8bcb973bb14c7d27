/*
 * Routes a weapon-button click to a bank sub-panel: id_weapon_button stores the button id, and the
 * next Update hides the gun, main menu and button panels and opens the bank with the starter kit,
 * ammo or weapon panel. The starter kit shows while any of guns 0 to 6 is unowned; otherwise ammo
 * shows if the clicked gun's buy_gun_ flag is 1 and the weapon panel if not.
 */
using UnityEngine;

public class menu_weapon_buy : MonoBehaviour {
	public GameObject Panel_gun;
	public GameObject Panel_Main_Menu;
	public GameObject Panel_Buttons;
	public GameObject Panel_bank;
	public GameObject StarterKit_Panel;
	public GameObject Money_Panel;
	public GameObject Weapon_Panel;
	public GameObject Ammo_Panel;
	private int id_operation;
	private int _id_button;
	private bool active_button;

	// Use this for initialization
	void Start () {
		active_button = false;
	}
	
	// Update is called once per frame
	void Update () {
		// An id of 0 is never handled, because 0 marks no pending click.
		if (_id_button != 0) {
			if(!active_button) {
				// id_operation becomes 1 if any of buy_gun_0 to buy_gun_6 is not 1, worked out afresh
				// for each click, since guns can be bought while the menu is open.
				id_operation = 0;
				for (int i = 0; i < 7; i++) {
					
					if(id_operation == 0) {
						if(PlayerPrefs.GetInt("buy_gun_" + i) == 1) id_operation = 0;
						else id_operation = 1;
					}
				}
				
				if(id_operation == 1) {
					Panel_bank.SetActive (true);
					StarterKit_Panel.SetActive(true);
					Money_Panel.SetActive(false);
					Weapon_Panel.SetActive(false);
					Ammo_Panel.SetActive(false);
					Panel_gun.SetActive(false);
					Panel_Main_Menu.SetActive(false);
					Panel_Buttons.SetActive(false);
				} else {
					if (PlayerPrefs.GetInt ("buy_gun_" + _id_button) == 1) {
						Panel_bank.SetActive (true);
						StarterKit_Panel.SetActive(false);
						Money_Panel.SetActive(false);
						Weapon_Panel.SetActive(false);
						Ammo_Panel.SetActive(true);
						Panel_gun.SetActive(false);
						Panel_Main_Menu.SetActive(false);
						Panel_Buttons.SetActive(false);
					} else {
						Panel_bank.SetActive (true);
						StarterKit_Panel.SetActive(false);
						Money_Panel.SetActive(false);
						Weapon_Panel.SetActive(true);
						Ammo_Panel.SetActive(false);
						Panel_gun.SetActive(false);
						Panel_Main_Menu.SetActive(false);
						Panel_Buttons.SetActive(false);
					}
				}
				active_button = true;
				// Clearing the id and setting active_button makes each click act on one frame
				// only.
				_id_button = 0;
			}
			
		} 
	}
	
	/// <summary>
	/// Called with the clicked button's id; the work is done on the next Update, not here.
	/// </summary>
	public void id_weapon_button (int id_button) {
		active_button = false;
		_id_button = id_button;
	}
}
