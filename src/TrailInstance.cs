using UnityEngine;
using System.Collections;

// destructon trails (v2.0 - with random skip)
public class TrailInstance : MonoBehaviour 
{
	public LineRenderer lr; //component LineRenderer script from object
	
	public AnimationCurve lifeTime; //future for kill trails after a while
	
	public Color currentColor; //color animation
	public Color colorOnEnd;

	public int mul = 1; //amount of points. < 0 - the fewer dots. > 0 - the greater the number of spots
	public float random = 0.035f; //radius of randomisation when drawing lines
	public void Calculate(float distance, Vector3 startPosition, Vector3 endPosition)
	{
		// Only the size of mul counts, and zero is treated as 1.
		int mu = Mathf.Abs(mul); //set positive value
		if (mul == 0){ mu = 1;} //correcting index mul = 0 to 1, because division by zero is not possible

		//mathhacks
		int vertexCount = (Mathf.FloorToInt(distance) + 1) * mu; //vertex count for line renderer
		
		StartCoroutine(SetSegments(vertexCount, startPosition, endPosition)); //create line, in a few frames
	}
	
	void Update ()
	{
		//animation. destroy (future, kill trails in a few seconds)
		currentColor = Color.Lerp(currentColor, colorOnEnd, Time.deltaTime * 1.5f);
		
		lr.SetColors(currentColor, currentColor);
		
		// Alpha rounds to 0 once it drops below 0.5. From then on Destroy is requested every frame
		// with a 1 s delay.
		if (Mathf.RoundToInt(currentColor.a) == 0)
		{
			Destroy(gameObject, 1);
		}
	}

	IEnumerator SetSegments(int vc, Vector3 sp, Vector3 ep)
	{
		for (int i=0; i<vc; i++) //1 dot per frame
		{
			// Adds one vertex every 0.01 s, at most one per frame, so the line grows from start to
			// end.
			yield return new WaitForSeconds (0.01f);
			lr.SetVertexCount (i+1);
			//add some randomisation system for trail update

			float ratio = i / ((float)vc -1); //creating a system to create a line, from 0 to 1
			Vector3 segmentPos = Vector3.Lerp(sp, ep, ratio); //interpolated positions for each segment
			
			// The last-point check comes first, so a one-vertex line gets the endpoint and its
			// unusable ratio is ignored.
			if(i == vc -1) //if it is the last point
			{
				lr.SetPosition(i, ep); //add endpoint
			}
			else if(i == 0) //if first point
			{
				lr.SetPosition(0, sp); //add startpoint
			}else{
				lr.SetPosition(i, segmentPos + Utils.RandomVector(random)); //line generation (if no special points, but some line)
			}
		}
	}
}
