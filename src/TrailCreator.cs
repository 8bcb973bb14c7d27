using UnityEngine;

//Destructon Trails creation script
public class TrailCreator : MonoBehaviour 
{
	public LineRenderer lineRenderer; //to get reference for closing destructon trail
	private float nextRaycastEvent;
	public float raycastRate = 0.1f;
	
	void Update ()
	{
		// Holding the left button casts at most one ray per raycastRate seconds, which is about
		// ten trails a second at 0.1.
		if (Input.GetMouseButton(0) && Time.time > nextRaycastEvent) //delay for raycast from click
		{
			nextRaycastEvent = Time.time + raycastRate;
			Raycast();
		}
	}

	void Raycast()
	{
		RaycastHit hit;
		//ray cast object
		if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 1000.0f))
		{
			// The trail starts at this object's position, not at the camera, and ends at the mouse
			// hit point within 1000 units.
			var instance = Instantiate(lineRenderer.gameObject, transform.position, Quaternion.identity) as GameObject; //create objects (destructon trails in this case
			instance.GetComponent<TrailInstance>().Calculate(hit.distance, transform.position, hit.point); //calculate vertices of LineRenderer
		}
	}
}
