/*
 * Contract for a draggable inventory item slot. It exposes its GazItem, its size, grid and widget
 * positions, drag and raycast state, and click events, and it is set up through init with an
 * InventoryUIController.
 */
using UnityEngine;

public delegate void ItemClickEvent(IInventoryItemSlot itemSlot);

public interface IInventoryItemSlot {
	event ItemClickEvent OnItemClickEvent;
	GazItem GetItem();
	float GetWidth();
	float GetHeight();
	Vector2 GetSizeDelta();
	void SetSizeDelta(Vector2 val);
	Vector2 GetLastGridPosition();
	void SetGridPosition(Vector2 val);
	Vector2 GetCurrentPosition();
	Transform GetTransform();
	void updateInEquipSlot();
	void updateInBagSlot();
	void dropItem();
	void onDrop();
	Vector2 GetInventoryWidgetOffset();
	void SetInventoryWidgetOffset(Vector2 value);
	bool isDragged();
	void setBlockingRaycasts(bool val);
	void onClick();
	void onStartDrag();
	void init(InventoryUIController inventoryUIController, bool canUseItem);
	bool takeItem();
}
