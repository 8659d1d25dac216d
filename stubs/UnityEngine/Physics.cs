// A stand-in for the Unity engine: bodies, gravity and contacts. It is no physics engine: it moves
// bodies by their velocity, and the host finds the contacts.
using System;

namespace UnityEngine
{
	public enum ForceMode
	{
		Impulse = 1,
		Acceleration = 5
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		/// <summary>
		/// Set by the host: finds this step's contacts and sends their messages.
		/// </summary>
		public static Action contacts;

		internal static void Simulate()
		{
			foreach (var body in Engine.Scene<Rigidbody>())
			{
				if (body.useGravity)
					body.velocity += gravity * Time.deltaTime;
				body.transform.position += body.velocity * Time.deltaTime;
			}
			contacts?.Invoke();
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		public bool useGravity = true;

		public void AddForce(Vector3 force, ForceMode mode) =>
			velocity += mode == ForceMode.Acceleration ? force * Time.deltaTime : force / mass;
	}

	public class Collider : Component
	{
	}

	public class CapsuleCollider : Collider
	{
	}

	public struct ContactPoint
	{
		public Vector3 normal;
	}

	public class Collision
	{
		public readonly Collider collider;
		public readonly ContactPoint[] contacts;

		public Collision(Collider collider, Vector3 normal)
		{
			this.collider = collider;
			contacts = new[] { new ContactPoint { normal = normal } };
		}

		public GameObject gameObject => collider.gameObject;
	}
}
