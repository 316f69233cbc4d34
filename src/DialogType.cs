/*
 * Integer ids for the kinds of dialog, used as keys into DialogsFactory's serialized prefab
 * dictionary, so they must match the keys entered there.
 */
using UnityEngine;

public class DialogType : MonoBehaviour
{
    public const int BaseInfoDialog = 0;
    public const int InventoryDialog = 1;
    public const int LootMenu = 2;
    public const int LockpickMenu = 3;
    public const int LevelUpMenu = 4;
    public const int JoinOrLeaveSquad = 5;
    public const int GuardOrLeaveCamp  = 6;
    public const int NpcStoryDialog = 7;
    public const int SoundSettingsDialog = 8;
}
