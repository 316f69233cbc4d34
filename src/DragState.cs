/// <summary>
/// Byte-backed inventory drag moves; Idle is 0, the default value.
/// </summary>
public enum DragState : byte {
	Idle = 0,
	WeaponToBagSwap,
	BagToWeapon,
	BagToWeaponSwap,
	WeaponToWeaponSwap,
	WeaponToWeapon,
	WeaponToBag,
	BagToBag,
	BagToBagSwap,
	BagToTeammate,
	WeaponToTeammate
}
