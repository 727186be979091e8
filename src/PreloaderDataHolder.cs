/*
 * Holds references to preloaded assets. Null items are skipped.
 */
using UnityEngine;
using System.Collections.Generic;

public class PreloaderDataHolder : MonoBehaviour
{
	public List<Object> items = new List<Object>();
	
	public void AddItem(Object item)
	{
		if (item == null)
			return;
		
		items.Add(item);
	}
}
