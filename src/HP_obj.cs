/*
 * Keeps a car's hit points and shows their effects: smoke below 50 HP, fire below 10, and at zero
 * HP a single explosion, upward push and damage material, guarded by dest. Damage arrives through
 * ApplyDamage, mostly by SendMessage from the collision code here, and each hit also adjusts the
 * shared wanted level in UI_element. CarControl watches HP to detect a wreck and, on respawn,
 * resets HP, dest and select_material so that Update puts the original colour back.
 */
using UnityEngine;

public class HP_obj : MonoBehaviour {
	
	public int id_material;
	[Header("-----------Vehicle-----------")]
	public Material material_body_car_damage;
	[HideInInspector]
	public bool select_material,dest;
	private Material[] my_material;
	private Material material_color;
	
	public ParticleEmitter fire;
	public ParticleEmitter smoke;
	public GameObject sparks;
	public GameObject body_car;
	public GameObject explosion;
	public int HP;
	private CarControl CarControl_scr;
	private AudioSource Source_srash;
	public AudioClip clip_crash;
	private Vector3 point;
	public Color[] car_color;
	public bool unchangeable_color;
	private int id_event;
	private select_control control;
	private GameObject TargetObject;
	
	void Start(){
		my_material = body_car.renderer.materials;
		material_color = my_material[id_material];
		CarControl_scr = gameObject.GetComponent<CarControl>();
		
			// Civilian cars without unchangeable_color get a random colour from car_color, which
			// must not be empty; this is the colour select_material restores later.
			if(!CarControl_scr.police & !unchangeable_color){
				int r = Random.Range(0,car_color.Length);
				material_color.color = car_color[r];
				my_material[id_material] = material_color;
				body_car.renderer.materials[id_material].shader = material_color.shader;
			}
			dest = false;
			control = Camera.main.GetComponent<select_control>();
			GameObject go = new GameObject("audio");
			go.transform.parent = transform;	
			go.transform.localPosition = new Vector3(0,0,0);	
			go.AddComponent<AudioSource>();
			Source_srash = go.GetComponent<AudioSource>();
			Source_srash.playOnAwake = false;
			Source_srash.clip = clip_crash;
			Source_srash.volume = 0.3f;
	}
	
	void Update(){
		if(!dest){
			smoke.emit = HP < 50 ? true : false;
			fire.emit = HP < 10 ? true : false;
			if(HP<= 0){
				Instantiate(explosion,transform.position,Quaternion.identity);
				rigidbody.AddForce(Vector3.up*rigidbody.mass*350);
				rigidbody.AddTorque(Vector3.forward*rigidbody.mass*110);
				my_material[id_material] = material_body_car_damage;
				body_car.renderer.materials = my_material;
				dest = true;
			}
			if(select_material){
				my_material[id_material] = material_color;
				body_car.renderer.materials = my_material;
				select_material = false;
			}
		}
	}
	/// <summary>
	/// Damage is truncated to an int, so 7.9 removes 7 HP. Hitting a police car while the wanted
	/// indicator is 0 starts a chase at cop_level 1.1; otherwise the level rises by 0.05.
	/// </summary>
	private void ApplyDamage(float damage){
		if(UI_element.indicator_cop_level == 0 & CarControl_scr.police){
			CarControl_scr.active_cop = true;
			UI_element.cop_level = 1.1f;
		}else{
			UI_element.cop_level = UI_element.cop_level + 0.05f;
		}
		HP -= (int)damage;
	}
	void OnCollisionEnter( Collision col ) {
		if(gameObject.GetComponent<CarControl>()){
			// Only for the car the player drives: ramming an AI_enemy deals 99, ramming a police
			// car above 5 m/s deals half the speed (12 m/s gives 6), any car hit above 60 km/h
			// costs the player 5 HP, and other non-track obstacles above 20 km/h cost this car 2.
			if(CarControl_scr.controlsEnabled){
				
				
				if(col.collider.tag == "AI_enemy"){
					col.gameObject.SendMessage("ApplyDamage",99f);
				}
				
				
				
				if(col.gameObject.GetComponent<CarControl>() != null){
					
					if(col.gameObject.GetComponent<CarControl>().police){
						if(rigidbody.velocity.magnitude > 5){
							col.gameObject.SendMessage("ApplyDamage",rigidbody.velocity.magnitude/2);
							UI_element.police_obj = col.transform;
						} 
					}
					
				
					if(CarControl_scr.Speed > 60){
						UI_element.HP_player = UI_element.HP_player - 5;
					}
				
					
					// Sparks spawn at the last contact point of the collision.
					foreach (ContactPoint point_ in col.contacts) point = point_.point;
					Instantiate(sparks,point,transform.rotation); 
					Source_srash.Play();
				}else if(CarControl_scr.Speed > 20 & col.collider.tag != "track"){
					HP-=2;
				}
			}
		}
		if(gameObject.GetComponent<CarControl>().police){
			if(col.collider.tag == "TrafficCar" & col.gameObject.GetComponent<CarControl>() != null){
				if(!col.gameObject.GetComponent<CarControl>().police)
				col.gameObject.SendMessage("ApplyDamage",rigidbody.velocity.magnitude/2);
			}
		}
		
		
		
		// When this car is the controlled object in state 1, hitting a street light or a traffic
		// light holder attaches a DynamicObjectsManager to the light or to its light group.
		if(control.state_USE == 1 && control.control_object == this.gameObject && !col.gameObject.GetComponent<DynamicObjects>()){ 

			
			if(col.gameObject.name == "street light" || col.gameObject.name == "TLHolder"){
				if(col.gameObject.name == "street light")
					TargetObject = col.gameObject;
				else
					TargetObject = col.gameObject.GetComponentInParent<TSTrafficLightGroupManager>().gameObject;
				TargetObject.AddComponent<DynamicObjectsManager>();	
			}
		}
	}
}
