// Stand-in for UnityEngine's Physics, RaycastHit and Collision: flat ground at y = 0, bounds-based queries (Unity can't be had here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;

		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;

		// As in Unity: the object of the body that was hit, the collider's own only when it has none.
		public GameObject gameObject { get { Rigidbody rb = collider.attachedRigidbody; return rb != null ? rb.gameObject : collider.gameObject; } }
		public Transform transform { get { return gameObject.transform; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4;
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		// Unity's default dynamic friction of a body sliding on the ground.
		const float Friction = 0.6f;
		const float Skin = 0.01f;

		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		}
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask);
		}

		// Nearest entry into the world bounds of an enabled collider; as in Unity, a ray starting
		// inside a collider does not hit it, and triggers are hit (queriesHitTriggers is on by default).
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			if (dir == Vector3.zero) return false;
			float best = maxDistance;
			foreach (Collider c in Engine.Live<Collider>())
			{
				if (!c.enabled || c is WheelCollider || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Bounds b = c.bounds;
				Vector3 lo = b.min, hi = b.max;
				float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
				int axis = -1;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					if (Math.Abs(dir[i]) < 1e-9f)
					{
						miss = origin[i] < lo[i] || origin[i] > hi[i];
						continue;
					}
					float t1 = (lo[i] - origin[i]) / dir[i], t2 = (hi[i] - origin[i]) / dir[i];
					if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
					if (t1 > tMin) { tMin = t1; axis = i; }
					tMax = Math.Min(tMax, t2);
					miss = tMin > tMax;
				}
				if (miss || axis < 0 || tMin < 0f || tMin > best) continue;
				best = tMin;
				Vector3 n = Vector3.zero;
				n[axis] = dir[axis] > 0f ? -1f : 1f;
				hitInfo = new RaycastHit { point = origin + dir * tMin, normal = n, distance = tMin, collider = c };
			}
			return hitInfo.collider != null;
		}

		internal static void Simulate(float dt)
		{
			var wheels = new Dictionary<Rigidbody, List<WheelCollider>>();
			foreach (WheelCollider w in Engine.Live<WheelCollider>())
			{
				Rigidbody rb = w.attachedRigidbody;
				if (!w.enabled || rb == null) continue;
				if (!wheels.TryGetValue(rb, out var list)) wheels[rb] = list = new List<WheelCollider>();
				list.Add(w);
			}
			var colliders = new List<Collider>();
			var bodies = new Dictionary<Collider, Rigidbody>();
			var solids = new Dictionary<Rigidbody, List<Collider>>();
			foreach (Collider c in Engine.Live<Collider>())
			{
				if (!c.enabled || c is WheelCollider) continue;
				Rigidbody rb = c.attachedRigidbody;
				colliders.Add(c);
				bodies[c] = rb;
				if (rb == null || c.isTrigger) continue;
				if (!solids.TryGetValue(rb, out var list)) solids[rb] = list = new List<Collider>();
				list.Add(c);
			}

			foreach (Rigidbody rb in new List<Rigidbody>(Engine.Live<Rigidbody>()))
			{
				wheels.TryGetValue(rb, out var ws);
				solids.TryGetValue(rb, out var own);
				if (!rb.isKinematic) Move(rb, ws, own, dt);
				if (ws != null)
					foreach (WheelCollider w in ws)
					{
						// rpm follows the ground speed along the wheel's own heading.
						Vector3 f = Quaternion.AngleAxis(w.steerAngle, w.transform.up) * w.transform.forward;
						w.spin = Vector3.Dot(rb.velocity, f) / (2f * Mathf.PI * Math.Max(w.radius, 1e-3f)) * 60f;
					}
			}
			Contacts(colliders, bodies);
		}

		static void Move(Rigidbody rb, List<WheelCollider> ws, List<Collider> own, float dt)
		{
			Transform t = rb.transform;
			Vector3 v = rb.velocity + rb.accel * dt + rb.deltaV, w = rb.angularVelocity + rb.angAccel * dt + rb.deltaW;
			rb.accel = rb.deltaV = rb.angAccel = rb.deltaW = Vector3.zero;
			if (rb.useGravity) v += gravity * dt;

			// A wheeled body stands on its wheels; any other on the lowest of its solid colliders.
			float bottom = float.PositiveInfinity;
			if (ws != null)
				foreach (WheelCollider wc in ws) bottom = Math.Min(bottom, wc.transform.position.y - wc.radius);
			else if (own != null)
				foreach (Collider c in own) bottom = Math.Min(bottom, c.bounds.min.y);
			if (float.IsPositiveInfinity(bottom)) bottom = t.position.y;
			bool grounded = bottom <= 0.01f;

			float yaw = 0f;
			if (ws != null)
			{
				foreach (WheelCollider wc in ws) wc.grounded = wc.transform.position.y - wc.radius <= 0.05f;
				if (grounded) yaw = Drive(rb, ws, ref v, dt);
			}
			else if (grounded)
			{
				Vector3 flat = new Vector3(v.x, 0f, v.z);
				v -= Vector3.ClampMagnitude(flat, Friction * -gravity.y * dt);
			}
			if (grounded) { w.x = 0f; w.z = 0f; }
			if (ws != null && grounded) w.y = yaw * Mathf.Deg2Rad;

			v *= Mathf.Clamp01(1f - rb.drag * dt);
			w *= Mathf.Clamp01(1f - rb.angularDrag * dt);
			RigidbodyConstraints k = rb.constraints;
			if ((k & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
			if ((k & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
			if ((k & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
			if ((k & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0f;
			if ((k & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0f;
			if ((k & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0f;

			Vector3 p = t.position + v * dt;
			// The ground at y = 0 stops a fall.
			float under = bottom + v.y * dt;
			if (under < 0f)
			{
				p.y -= under;
				if (v.y < 0f) v.y = 0f;
			}
			t.position = p;
			if (w.sqrMagnitude > 1e-12f) t.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * t.rotation;
			rb.velocity = v;
			rb.angularVelocity = w;
		}

		// Grounded wheels: motor torque pushes along the heading, brakes slow it, tyres hold the
		// body to its heading and steered wheels turn it as a bicycle model would. Returns yaw in deg/s.
		static float Drive(Rigidbody rb, List<WheelCollider> ws, ref Vector3 v, float dt)
		{
			Transform t = rb.transform;
			Vector3 fwd = new Vector3(t.forward.x, 0f, t.forward.z).normalized;
			if (fwd == Vector3.zero) return 0f;
			float m = Math.Max(rb.mass, 1e-7f), speed = Vector3.Dot(v, fwd), push = 0f, brake = 0f, steer = 0f;
			float steeredZ = 0f, otherZ = 0f;
			int steered = 0, other = 0;
			foreach (WheelCollider w in ws)
			{
				float z = t.InverseTransformPoint(w.transform.position).z;
				if (w.steerAngle != 0f) { steer += w.steerAngle; steeredZ += z; steered++; }
				else { otherZ += z; other++; }
				if (!w.grounded) continue;
				float r = Math.Max(w.radius, 1e-3f);
				push += w.motorTorque / r * Mathf.Cos(w.steerAngle * Mathf.Deg2Rad);
				brake += Math.Abs(w.brakeTorque) / r;
			}
			speed += push / m * dt;
			speed = Mathf.MoveTowards(speed, 0f, brake / m * dt);
			float yaw = 0f;
			if (steered > 0)
			{
				steeredZ /= steered;
				float baseLen = other > 0 ? steeredZ - otherZ / other : 2.5f;
				if (Math.Abs(baseLen) < 0.1f) baseLen = 2.5f;
				yaw = speed * Mathf.Tan(Mathf.Clamp(steer / steered, -80f, 80f) * Mathf.Deg2Rad) / baseLen * Mathf.Rad2Deg;
				fwd = Quaternion.AngleAxis(yaw * dt, Vector3.up) * fwd;
			}
			v = fwd * speed + new Vector3(0f, v.y, 0f);
			return yaw;
		}

		// Pushes overlapping solid bodies apart; trigger and collision messages for pairs whose bounds began to overlap this step.
		static void Contacts(List<Collider> all, Dictionary<Collider, Rigidbody> bodies)
		{
			var now = new HashSet<(Collider, Collider)>();
			var bounds = new Dictionary<Collider, Bounds>();
			foreach (Collider c in all) bounds[c] = c.bounds;
			var fresh = new List<(Collider, Collider)>();
			var pressing = new List<(Collider, Collider)>();
			// Only pairs with a rigidbody on some side can report anything, so those lead the search.
			for (int i = 0; i < all.Count; i++)
			{
				Collider a = all[i];
				Rigidbody ra = bodies[a];
				if (ra == null) continue;
				for (int j = 0; j < all.Count; j++)
				{
					Collider b = all[j];
					Rigidbody rb = bodies[b];
					if (rb != null && j <= i || a.gameObject == b.gameObject || ra == rb) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger && (ra == null || ra.isKinematic) && (rb == null || rb.isKinematic)) continue;
					if (!bounds[a].Intersects(bounds[b])) continue;
					now.Add((a, b));
					if (!trigger && rb != null && !ra.isKinematic && !rb.isKinematic) pressing.Add((a, b));
					if (!touching.Contains((a, b)) && !touching.Contains((b, a))) fresh.Add((a, b));
				}
			}
			touching = now;
			foreach (var (a, b) in pressing) Push(bodies[a], bodies[b], bounds[a], bounds[b]);
			foreach (var (a, b) in fresh)
			{
				if (a == null || b == null) continue;
				if (a.isTrigger || b.isTrigger)
				{
					Send(a, "OnTriggerEnter", b);
					Send(b, "OnTriggerEnter", a);
					continue;
				}
				// The contact is taken at the middle of the overlap of the two boxes.
				Bounds ba = bounds[a], bb = bounds[b];
				var contacts = new[] { new ContactPoint { point = (Vector3.Max(ba.min, bb.min) + Vector3.Min(ba.max, bb.max)) * 0.5f } };
				Send(a, "OnCollisionEnter", new Collision { collider = b, contacts = contacts });
				Send(b, "OnCollisionEnter", new Collision { collider = a, contacts = contacts });
			}
		}

		// Two solid bodies that meet don't pass through each other: along the side where their boxes
		// overlap least they are moved apart (to a skin's depth, so a pressing contact stays one contact), and closing speeds become one shared speed (a plain
		// inelastic push, mass-weighted).
		static void Push(Rigidbody ra, Rigidbody rb, Bounds ba, Bounds bb)
		{
			float ox = Math.Min(ba.max.x, bb.max.x) - Math.Max(ba.min.x, bb.min.x);
			float oz = Math.Min(ba.max.z, bb.max.z) - Math.Max(ba.min.z, bb.min.z);
			Vector3 n = ox < oz ? new Vector3(Math.Sign(bb.center.x - ba.center.x), 0f, 0f) : new Vector3(0f, 0f, Math.Sign(bb.center.z - ba.center.z));
			float share = ra.mass / Math.Max(ra.mass + rb.mass, 1e-7f), depth = Math.Max(Math.Min(ox, oz) - Skin, 0f);
			ra.transform.position -= n * (depth * (1f - share));
			rb.transform.position += n * (depth * share);
			float va = Vector3.Dot(ra.velocity, n), vb = Vector3.Dot(rb.velocity, n);
			if (vb >= va) return;
			float shared = share * va + (1f - share) * vb;
			ra.velocity += n * (shared - va);
			rb.velocity += n * (shared - vb);
		}

		// Unity tells the collider's object and, when it differs, the object of its rigidbody.
		static void Send(Collider to, string message, object arg)
		{
			if (to == null) return;
			Rigidbody rb = to.attachedRigidbody;
			to.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			if (rb != null && rb.gameObject != to.gameObject)
				rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}
	}
}
