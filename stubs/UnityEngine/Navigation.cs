// Stand-in for UnityEngine's NavMeshAgent (Unity can't be had here): no navmesh, the path is a straight line on the ground plane.
namespace UnityEngine
{
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public float stoppingDistance;
		bool hasPath, stopped, placed;
		Vector3 target, lastPosition;

		public Vector3 destination
		{
			get { return hasPath ? target : transform.position; }
			set { SetDestination(value); }
		}

		// As in Unity 5, a new destination does not end a Stop(); only Resume() does.
		public bool SetDestination(Vector3 target)
		{
			this.target = target;
			hasPath = true;
			return true;
		}

		// Distances are taken on the ground plane, where a navmesh would put both ends.
		Vector3 Flat()
		{
			Vector3 d = target - transform.position;
			d.y = 0f;
			return d;
		}

		public float remainingDistance
		{
			get { return hasPath ? Flat().magnitude : 0f; }
		}

		public Vector3 desiredVelocity
		{
			get
			{
				if (!hasPath || stopped)
					return Vector3.zero;
				Vector3 d = Flat();
				return d.magnitude > stoppingDistance && d.magnitude > 0f ? d.normalized * speed : Vector3.zero;
			}
		}

		public void Stop() { stopped = true; }

		public void Resume() { stopped = false; }

		public bool Warp(Vector3 newPosition)
		{
			transform.position = lastPosition = newPosition;
			return true;
		}

		// The agent walks its transform only while nothing else moves it: a body that a script
		// steers by desiredVelocity (as the characters do) is followed, not pushed twice as far.
		internal override void InternalUpdate()
		{
			bool driven = placed && transform.position != lastPosition;
			Vector3 v = desiredVelocity;
			if (!driven && v != Vector3.zero)
				transform.position += v.normalized * Mathf.Min(speed * Time.deltaTime, remainingDistance - stoppingDistance);
			lastPosition = transform.position;
			placed = true;
		}
	}
}
