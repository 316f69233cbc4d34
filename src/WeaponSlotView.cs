/*
 * A weapon slot container that item widgets are reparented under. It reports its bounds, its first
 * child item, and the GridSlotState held in its public field, which the manager uses as the commit
 * target.
 */
using UnityEngine;

public class WeaponSlotView : MonoBehaviour, IInventoryWeaponSlot
{
    public RectTransform _rectTransform;

    public GridSlotState _weaponSlotState;
    public IInventoryItemSlot GetChild()
    {
        // Only the first child is reported, while IsOccupied counts any child.
        if (transform.childCount > 0 && transform.GetChild(0) != null)
        {
            return transform.GetChild(0).GetComponent<IInventoryItemSlot>();
        }

        return null;
    }

    public bool IsOccupied()
    {
        return transform.childCount > 0;
    }

    public float GetHeight()
    {
        return _rectTransform.rect.height;
    }

    public Vector2 GetPosition()
    {
        return _rectTransform.anchoredPosition - _rectTransform.sizeDelta * 0.5f;
    }

    public float GetWidth()
    {
        return _rectTransform.rect.width;
    }

    public GridSlotState GetWeaponSlotState()
    {
        return _weaponSlotState;
    }

    public void AddChild(Transform childToAdd)
    {
        childToAdd.SetParent(this.transform);
        // After reparenting, updateInEquipSlot makes the item image transparent unless this slot
        // sits under a bag.
        childToAdd.GetComponent<IInventoryItemSlot>().updateInEquipSlot();
    }

    public Vector2 GetSizeDelta()
    {
        return _rectTransform.sizeDelta;
    }

    public Transform GetTransform()
    {
        return transform;
    }
}
