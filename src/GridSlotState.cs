/// <summary>
/// Byte-backed slot kinds; Idle is 0, the default for new values.
/// </summary>
public enum GridSlotState : byte {
	Idle = 0,
	InventoryBag,
	MainWeaponSlot,
	SecondaryWeaponSlot,
	PistolSlot,
	Teammate
}
