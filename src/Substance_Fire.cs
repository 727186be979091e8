using UnityEngine;

/// <summary>
/// Fire piece: sets fire to any wood it touches.
/// </summary>
public class Substance_Fire : Substance {

	void OnCollisionEnter2D(Collision2D collision){
		Substance_Wood wood = collision.gameObject.GetComponent<Substance_Wood> ();
		if (wood) {
			wood.Burn ();
		}
	}
}
