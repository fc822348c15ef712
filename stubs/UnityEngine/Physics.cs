// A stand-in for the Unity engine (not Unity's code): plain physics of axis-aligned boxes and spheres,
// enough for bodies to fall and rest on the ground, characters to walk, and contacts to be told.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public static class Physics {
		const float theTouch = 0.001f;
		internal static HashSet<(Collider, Collider, bool)> contacts = new HashSet<(Collider, Collider, bool)>();

		public static Collider[] OverlapSphere(Vector3 aPosition, float aRadius) {
			return Host.Live<Collider>().Where(c => Gap(c, aPosition, Vector3.zero) <= c.Round + aRadius + theTouch).ToArray();
		}

		// how far apart the shapes are, each a box grown by its roundness (a sphere is a point grown by its radius)
		static float Gap(Collider aCollider, Vector3 aCenter, Vector3 aHalf) {
			Vector3 theAway = aCollider.Center - aCenter, theHalf = aCollider.Half + aHalf;
			return new Vector3(Math.Max(0, Math.Abs(theAway.x) - theHalf.x), Math.Max(0, Math.Abs(theAway.y) - theHalf.y), Math.Max(0, Math.Abs(theAway.z) - theHalf.z)).magnitude;
		}

		internal static bool Overlap(Collider a, Collider b) {
			return Gap(a, b.Center, b.Half) <= a.Round + b.Round + theTouch;
		}

		// the ground: solid colliders with no Rigidbody or CharacterController of their own
		internal static Collider[] Solids() {
			return Host.Live<Collider>().Where(c => c.Still).ToArray();
		}

		// bodies move, then every overlapping pair but two pieces of ground is told: trigger enter, stay and exit, or collision enter
		internal static void Step() {
			foreach (Rigidbody theBody in Host.Live<Rigidbody>())
				if (!theBody.isKinematic)
					theBody.Move();
			Collider[] theColliders = Host.Live<Collider>();
			var theNow = new HashSet<(Collider, Collider, bool)>();
			for (int i = 0; i < theColliders.Length; i++)
				for (int j = i + 1; j < theColliders.Length; j++) {
					Collider a = theColliders[i], b = theColliders[j];
					if (a.Still && b.Still || !Overlap(a, b))
						continue;
					var theContact = (a, b, a.isTrigger || b.isTrigger);
					theNow.Add(theContact);
					if (!contacts.Contains(theContact))
						Tell(theContact, theContact.Item3 ? "OnTriggerEnter" : "OnCollisionEnter");
					else if (theContact.Item3)
						Tell(theContact, "OnTriggerStay");
				}
			foreach (var theContact in contacts)
				if (theContact.Item3 && !theNow.Contains(theContact) && theContact.Item1 && theContact.Item2)
					Tell(theContact, "OnTriggerExit");
			contacts = theNow;
		}

		static void Tell((Collider, Collider, bool) aContact, string aMessage) {
			(Collider a, Collider b, bool theTrigger) = aContact;
			Host.Send(a.gameObject, aMessage, theTrigger ? b : new Collision { collider = b });
			Host.Send(b.gameObject, aMessage, theTrigger ? a : new Collision { collider = a });
		}
	}

	public class Collider : Component {
		public bool isTrigger;
		public Vector3 center;

		internal Vector3 Center => transform.position + transform.rotation * center;
		internal virtual Vector3 Half => Vector3.zero;
		internal virtual float Round => 0;
		internal float Top => Center.y + Half.y + Round;
		internal float Bottom => Center.y - Half.y - Round;
		internal bool Still => !isTrigger && !(this is CharacterController) && !rigidbody;
	}

	public class SphereCollider : Collider {
		public float radius = 0.5f;

		internal override float Round => radius;
	}

	public class BoxCollider : Collider {
		public Vector3 size = new Vector3(1, 1, 1);

		internal override Vector3 Half => size * 0.5f;
	}

	public class Collision {
		public Collider collider;
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool isKinematic;
		public bool useGravity = true;

		// pushes away from the position, lifted by upwards, weaker with distance and nothing beyond the radius (mass 1)
		public void AddExplosionForce(float aForce, Vector3 aPosition, float aRadius, float aUpwards) {
			Vector3 theAway = transform.position - aPosition;
			float theFalloff = 1 - theAway.magnitude / aRadius;
			if (theFalloff <= 0)
				return;
			theAway.y += aUpwards;
			velocity = velocity + theAway.normalized * (aForce * theFalloff * Time.fixedDeltaTime);
		}

		// moves by its velocity, falling where useGravity is set; a solid body that lands on the ground comes to rest on it
		internal void Move() {
			Collider theShape = collider;
			float theBottom = theShape ? theShape.Bottom : 0;
			if (useGravity)
				velocity.y -= 9.81f * Time.deltaTime;
			transform.position = transform.position + velocity * Time.deltaTime;
			if (theShape && !theShape.isTrigger)
				foreach (Collider theGround in Physics.Solids())
					if (theBottom >= theGround.Top - 0.001f && Physics.Overlap(theShape, theGround)) {
						transform.position = transform.position + new Vector3(0, theGround.Top - theShape.Bottom, 0);
						velocity = Vector3.zero;
					}
		}
	}

	// a solid sphere of its radius that walks over the ground and falls where there is none
	public class CharacterController : Collider {
		const float theStep = 0.5f;
		public float radius = 0.5f;
		public bool isGrounded;

		internal override float Round => radius;

		public void Move(Vector3 aMotion) {
			Vector3 thePosition = transform.position + aMotion;
			float theBottom = Bottom;
			isGrounded = false;
			foreach (Collider theGround in Physics.Solids()) {
				Vector3 theAway = theGround.Center - thePosition;
				if (Math.Abs(theAway.x) > theGround.Half.x + theGround.Round || Math.Abs(theAway.z) > theGround.Half.z + theGround.Round)
					continue;
				if (theGround.Top > theBottom + theStep || theGround.Top < thePosition.y - radius - 0.001f)
					continue;
				thePosition.y = Math.Max(thePosition.y, theGround.Top + radius);
				isGrounded = true;
			}
			transform.position = thePosition;
		}
	}
}
