// Stand-in for the iTS traffic system's TSNavigation: a route of points, the current one advancing when reached.
using System;
using UnityEngine;

public class TSNavigation : MonoBehaviour
{
	[Serializable]
	public class Waypoint
	{
		public Vector3 point;
	}

	// The route loops: after the last point the first one is next (iTS would pick a connected lane).
	public Waypoint[] waypoints;
	public int currentWaypoint;
	const float Reach = 2.5f;

	void Update()
	{
		if (waypoints.Length == 0)
			return;
		Vector3 p = waypoints[currentWaypoint].point, me = transform.position;
		if (new Vector3(p.x - me.x, 0f, p.z - me.z).magnitude < Reach)
			currentWaypoint = (currentWaypoint + 1) % waypoints.Length;
	}

	internal void StartAtNearest()
	{
		float best = float.MaxValue;
		for (int i = 0; i < waypoints.Length; i++)
		{
			float d = Vector3.Distance(waypoints[i].point, transform.position);
			if (d < best)
			{
				best = d;
				currentWaypoint = i;
			}
		}
	}
}
