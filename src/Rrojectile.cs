using UnityEngine;
 
//A basic rojectile script, put this on a prefab, and put the prefab in with the other PlayerScriptSetup script. Map script tags work too.
//Creates a line from the rojectile's position to where it will be next frame, This will detect anything in the way.
public class Rrojectile : MonoBehaviour
{
	public ParticleEmitter[] trailEmitters; //drag any trail particle emitters attached to the prefab in here so they get unparented when it explodes (make sure they are not set to one shot)
	public GameObject explosionPrefab; //explosion effect you can put in

	public float lifeTime = 2.5f; //time until object self destruction
	public float flySpeed = 20; //how fast does the rojectile fly

	private GameObject hit_obj; //object which our Raycast hits
	private Vector3 correction;
	private Vector3 smoothed_offset;
	void Awake()
	{
		Invoke("Destroy", lifeTime); //yep, self-destroy.
		correction = new Vector3(0, 0.08f, 0);
	}
	void FixedUpdate()
	{
		// The offset eases toward a fresh random vector at up to 3 units per second, so the flight
		// path wobbles smoothly instead of jittering each step.
		smoothed_offset = Vector3.MoveTowards(smoothed_offset, Utils.RandomVector(0.02f), (Time.fixedDeltaTime*3));
		// The correction vector adds a steady upward drift of 0.08 × flySpeed units per second on
		// top of the forward motion.
		transform.Translate((Vector3.forward+smoothed_offset+correction) * Time.fixedDeltaTime * flySpeed); //fly forward.
		RaycastHit hit;
		// The ray is 2 units long and cast after moving. At flySpeed 20 and a 0.02 s step the
		// rocket moves about 0.4 units, so the ray reaches past the next position.
		if(Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward), out hit, 2))
		{
			transform.position = hit.point; //if the rojectile hit something, set its position to the position of the hit, then explode.
			// Object destruction is deferred to the end of the frame, so the damage code below
			// still runs.
			Destroy();

			// A parented collider only counts if its parent is tagged TrafficCar. An AI_enemy is
			// only found when its collider has no parent.
			if (hit.collider.transform.parent != null) //check if there are parental objects
			{
				if (hit.collider.transform.parent.tag == "TrafficCar") //check for TrafficCar
				{
					hit_obj = hit.collider.transform.parent.gameObject; //save GameObject
				}
			} else if (hit.collider.tag == "AI_enemy") { //check for AI
				hit_obj = hit.collider.gameObject; //save AI
			}

			if (hit_obj != null && (hit_obj.tag == "AI_enemy" || hit_obj.tag == "TrafficCar"))
			{
				hit_obj.SendMessage("ApplyDamage", 100);
			}
		}
		Debug.DrawRay(transform.position, transform.TransformDirection(Vector3.forward), Color.green);
	}
	void Destroy()
	{
		foreach(ParticleEmitter emitter in trailEmitters) //make sure trail particles don't get destroyed right away, and stop emitting.
		{
			// Unparenting keeps the trail alive after the rocket is gone. Stopping emission lets
			// the existing particles fade out.
			emitter.transform.parent = null;
			emitter.emit = false;
		}

		var explosionInstance = Instantiate(explosionPrefab, transform.position, Quaternion.identity) as GameObject; //instantiate explosion prefab

		//explosion muffler
		AudioLowPassFilter LowPass = explosionInstance.GetComponent<AudioLowPassFilter>();
		AudioListener AL = FindObjectOfType(typeof(AudioListener)) as AudioListener;
		// Each unit of distance from the listener lowers the upper bound by 200 Hz, down to 100 Hz. For
		// example, 20 units away caps the cutoff at 6000 Hz, so distant blasts sound muffled.
		LowPass.cutoffFrequency = Mathf.Clamp(LowPass.cutoffFrequency, 100, Mathf.Max(100, 10000 - Vector3.Distance (explosionInstance.transform.position, AL.transform.position) * 200));


		explosionInstance.audio.Play ();
		Destroy(explosionInstance, 7); //destroy explosion object after 7 seconds (longest explosion sound is 7 seconds + you don't want to have too many objects in the map)

		Destroy(this.gameObject); //self destruction
	}
}
