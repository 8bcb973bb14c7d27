/*
 * Registers its object on the radar found through UI_element on the main camera. A main target
 * becomes mainTarget and gets the main arrow. Any other target gets an inner arrow k and a border
 * arrow j, appended to the radar's parallel lists. RemoveTarget undoes the list entries and
 * destroys the arrows once.
 */
using UnityEngine;

public class RadarTarget : MonoBehaviour {

	public Sprite TargetIcon;
	public bool Cops;
	public bool MainTarget;
	public bool Mission;
	[HideInInspector]
	public Radar radar;
	public GameObject k,j;
	[HideInInspector]
	public bool is_added_To_Radar;

	// Use this for initialization
	void Start () {
		radar = Camera.main.GetComponent<UI_element>().radar;
		AddTarget ();
	}

	public void AddTarget()
	{
		// && binds before ||, so this is Cops || !MainTarget: a cop marked
		// MainTarget still goes into this first branch.
		if (Cops == true || Cops == false && MainTarget ==false)
		{
			radar.enemyTargets.Add(this.gameObject);		
			// The y offset is Random.Range(-10,0)/10, which puts the arrows 1.0 to 0.1 below the
			// radar; Radar.Update reuses k's height for the inner arrow.
			Vector3 spawnPosition = new Vector3(this.gameObject.transform.position.x, radar.transform.position.y + UnityEngine.Random.Range (-10,0)/10.0f , this.gameObject.transform.position.x);
			k = Instantiate (radar.arrowPrefab,spawnPosition,Quaternion.identity) as GameObject;
			j = Instantiate (radar.arrowPrefab,spawnPosition,Quaternion.identity) as GameObject;				
			k.transform.localScale = new Vector3(radar.arrowsScale, radar.arrowsScale, radar.arrowsScale);
			j.transform.localScale = new Vector3(radar.arrowsScale, radar.arrowsScale, radar.arrowsScale);
			k .transform.parent = radar.transform;
			j.transform.parent = radar.transform;
			radar.target.Add(k);
			radar.borders.Add(j);
            k.GetComponent<SpriteRenderer>().sprite = TargetIcon;
            j.GetComponent<SpriteRenderer>().sprite = TargetIcon;
			is_added_To_Radar = true;
		}
		else if (MainTarget)
		{
			radar.mainTarget = this.gameObject;
			radar.createMainArrow();
		}
	}

	public void RemoveTarget()
	{
		// The flag makes a second RemoveTarget a no-op; AddTarget has no such guard, so calling it
		// twice registers twice.
		if (is_added_To_Radar)
		{
			// All three lists shrink together, so the indices used in Radar.Update stay matched.
			radar.target.Remove(k);
			radar.borders.Remove(j);
			radar.enemyTargets.Remove(this.gameObject);
			Destroy(k);
			Destroy(j);
			is_added_To_Radar = false;
		}
	}
}
