using System;
using UnityEngine;

/// <summary>
/// Trigger on the ground: reports every collider that reaches it.
/// </summary>
public class DropDetector : MonoBehaviour {

	public Action<Collider2D> OnItemDropped;

	void OnTriggerEnter2D(Collider2D other){
		if (OnItemDropped != null)
			OnItemDropped (other);
	}
}
