/*
 * Contract for a weapon slot: its size, occupancy, a single child item slot, and its
 * GridSlotState.
 */
using UnityEngine;

public interface IInventoryWeaponSlot {
	Vector2 GetPosition();
	float GetWidth();
	float GetHeight();
	bool IsOccupied();
	IInventoryItemSlot GetChild();
	GridSlotState GetWeaponSlotState();
	void AddChild(Transform childToAdd);
	Transform GetTransform();
	Vector2 GetSizeDelta();
}
