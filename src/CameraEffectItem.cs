/*
 * Purchaseable item whose purchase always succeeds and whose lock-state methods do nothing.
 */
using UnityEngine;

public class CameraEffectItem : PurchaseableItem
{
    public override void SetStatusLocked()
    {
    }

    public override bool Purchase()
    {
        return true;
    }

    public override void SetStatusUnlocked()
    {
    }
}
