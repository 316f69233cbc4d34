/*
 * Contract for a bag slot: its position, child transforms, and adding children.
 */
using UnityEngine;

public interface IInventoryBagSlot {
	Vector2 GetPosition();
	int GetChildrenCount();
	Transform GetChildAt(int i);
	void AddChild(Transform transform);
	Transform GetTransform();
}
