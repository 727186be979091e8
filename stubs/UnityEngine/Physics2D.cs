// Stand-in for UnityEngine 2D physics: Rigidbody2D, Collider2D, BoxCollider2D, Collision2D. Nothing is simulated; the
// host sends contacts itself: SendMessage("OnCollisionEnter2D", new Collision2D(...)) or ("OnTriggerEnter2D", collider).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

	public class Rigidbody2D : Component
	{
		public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
		public Vector2 velocity;
		public float angularVelocity;
	}

	/// <summary>Bounds: centre = transform position (+offset), size = |lossyScale| times the shape's size.</summary>
	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;

		/// <summary>Local size of the shape before scaling (a box's size, a circle's diameter).</summary>
		internal virtual Vector2 LocalSize { get { return Vector2.one; } }

		public Bounds bounds
		{
			get
			{
				Transform t = transform;
				Vector3 s = t.lossyScale;
				Vector2 ls = LocalSize;
				Vector3 c = t.TransformPoint(offset);
				return new Bounds(c, new Vector3(Math.Abs(s.x * ls.x), Math.Abs(s.y * ls.y), 0f));
			}
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		internal override Vector2 LocalSize { get { return size; } }
	}

	/// <summary>Built by the host to send OnCollisionEnter2D/Stay2D/Exit2D messages.</summary>
	public class Collision2D
	{
		public Collision2D() { }
		public Collision2D(Collider2D collider, Collider2D otherCollider, Vector2 relativeVelocity)
		{
			this.collider = collider;
			this.otherCollider = otherCollider;
			this.relativeVelocity = relativeVelocity;
		}
		/// <summary>The other object's collider (the one hit).</summary>
		public Collider2D collider { get; set; }
		/// <summary>This object's own collider.</summary>
		public Collider2D otherCollider { get; set; }
		public Vector2 relativeVelocity { get; set; }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
	}
}
