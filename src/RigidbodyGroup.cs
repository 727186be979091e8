using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The bodies of the pieces the player has placed; CountdownTimer reads how fast they move.
/// </summary>
public class RigidbodyGroup {

	private List<Rigidbody2D> bodies = new List<Rigidbody2D> ();

	public void Add(Rigidbody2D body){
		if (!bodies.Contains (body)) {
			bodies.Add (body);
		}
	}

	public void Clear(){
		bodies.Clear ();
	}

	/// <summary>
	/// Speed of the fastest body: its linear speed plus its turning speed (radians per second,
	/// the speed of a point one unit from its centre). Destroyed pieces are skipped.
	/// </summary>
	public float GetVelocity(){
		float max = 0f;
		foreach (Rigidbody2D body in bodies) {
			if (body == null)
				continue;
			float speed = body.velocity.magnitude + Mathf.Abs (body.angularVelocity) * Mathf.Deg2Rad;
			max = Mathf.Max (max, speed);
		}
		return max;
	}
}
