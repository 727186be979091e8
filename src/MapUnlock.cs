using UnityEngine;

/// <summary>
/// The map unlock as a shop item (GameManager.mapItem).
/// </summary>
public class MapUnlock : PurchaseableItem
{
}
