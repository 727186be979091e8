using System.Collections;
using UnityEngine;

/// <summary>
/// Wood piece: fire burns it (Substance_Fire), after burnTime it falls apart.
/// </summary>
public class Substance_Wood : Substance {

	public float burnTime = 1.0f;

	private bool burning = false;

	public void Burn(){
		if (burning)
			return;
		burning = true;
		StartCoroutine (Burning ());
	}

	IEnumerator Burning(){
		yield return new WaitForSeconds (burnTime);
		// Pieces break into cubes; stands have no ColorToCube and just disappear.
		ColorToCube cubes = GetComponent<ColorToCube> ();
		if (cubes) {
			cubes.Explode ();
		} else {
			Destroy (gameObject);
		}
	}

	void OnCollisionEnter2D(Collision2D collision){
		if (collision.gameObject.GetComponent<Substance_Fire> ()) {
			Burn ();
		}
	}
}
