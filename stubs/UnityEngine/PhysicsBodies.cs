// Stand-in for UnityEngine's Rigidbody and colliders (Unity can't be had here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112,
		FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity, centerOfMass;
		public float mass = 1f, drag, angularDrag = 0.05f;
		public bool useGravity = true, isKinematic;
		public RigidbodyConstraints constraints;
		// Pushes gathered until the next physics step: accelerations and instant velocity changes.
		internal Vector3 accel, deltaV, angAccel, deltaW;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			Push(force, mode, ref accel, ref deltaV);
		}
		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			AddForce(transform.TransformDirection(force), mode);
		}
		// Inertia is taken as the mass about every axis: the game only spins wrecks for show.
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			Push(torque, mode, ref angAccel, ref deltaW);
		}

		/// <summary>
		/// Forces reach the accumulators even on a kinematic body, and the physics step leaves them
		/// there until the body is no longer kinematic; Unity ignores forces on a kinematic body.
		/// </summary>
		void Push(Vector3 f, ForceMode mode, ref Vector3 acc, ref Vector3 dv)
		{
			float m = Math.Max(mass, 1e-7f);
			switch (mode)
			{
				case ForceMode.Force: acc += f / m; break;
				case ForceMode.Acceleration: acc += f; break;
				case ForceMode.Impulse: dv += f / m; break;
				default: dv += f; break;
			}
		}
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform p = transform; p != null; p = p.parent)
				{
					Rigidbody rb = p.GetComponent<Rigidbody>();
					if (rb != null) return rb;
				}
				return null;
			}
		}

		public Bounds bounds { get { return WorldBounds(); } }

		internal virtual Bounds WorldBounds() { return Box(Vector3.zero, Vector3.one * 0.5f); }

		// World AABB of a local box (centre and half size before scale) under the transform.
		internal Bounds Box(Vector3 center, Vector3 half)
		{
			Transform t = transform;
			Vector3 s = t.lossyScale;
			half = new Vector3(Math.Abs(half.x * s.x), Math.Abs(half.y * s.y), Math.Abs(half.z * s.z));
			return Rotated(t.TransformPoint(center), t.rotation, half);
		}

		internal static Bounds Rotated(Vector3 center, Quaternion r, Vector3 half)
		{
			Vector3 a = r * new Vector3(half.x, 0f, 0f), b = r * new Vector3(0f, half.y, 0f), c = r * new Vector3(0f, 0f, half.z);
			Vector3 e = new Vector3(Math.Abs(a.x) + Math.Abs(b.x) + Math.Abs(c.x), Math.Abs(a.y) + Math.Abs(b.y) + Math.Abs(c.y), Math.Abs(a.z) + Math.Abs(b.z) + Math.Abs(c.z));
			return new Bounds(center, e * 2f);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;

		internal override Bounds WorldBounds() { return Box(center, size * 0.5f); }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal override Bounds WorldBounds()
		{
			Vector3 s = transform.lossyScale;
			float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			return new Bounds(transform.TransformPoint(center), Vector3.one * (2f * r));
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, height = 2f;
		public int direction = 1;

		internal override Bounds WorldBounds()
		{
			Vector3 s = transform.lossyScale;
			s = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
			int d = Mathf.Clamp(direction, 0, 2);
			float r = radius * Math.Max(s[(d + 1) % 3], s[(d + 2) % 3]);
			Vector3 half = Vector3.one * r;
			half[d] = Math.Max(height * s[d] * 0.5f, r);
			return Rotated(transform.TransformPoint(center), transform.rotation, half);
		}
	}

	// Meshes carry no vertices here, so a mesh collider is taken as the unit cube Unity's default mesh is.
	public class MeshCollider : Collider
	{
	}

	public class WheelCollider : Collider
	{
		public float radius = 0.5f, motorTorque, brakeTorque, steerAngle;
		internal float spin;
		internal bool grounded;

		public float rpm { get { return spin; } }

		internal override Bounds WorldBounds() { return new Bounds(transform.position, Vector3.one * (2f * radius)); }
	}
}
