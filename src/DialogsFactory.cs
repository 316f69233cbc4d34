/*
 * Finds a dialog prefab by its DialogType id in a serialized dictionary and instantiates it under
 * the given parent.
 */
using UnityEngine;

public class DialogsFactory : MonoBehaviour
{
    public const int INVENTORY_DIALOG_PATTERN = DialogType.InventoryDialog;

    [SerializeField]
    private IntGameobjectDictionary prefabs;
    private WorldSceneObjectsAccessor _worldSceneObjectsAccessor;
    
    public GameObject GetDialog(int type)
    {
        GameObject prefab;
        // For an id with no entry, TryGetValue leaves prefab null and GetDialog returns null.
        prefabs.TryGetValue(type,out prefab);
        return prefab;
    }

    public GameObject createDialog(int dialogType, Transform parent)
    {
        return Instantiate(GetDialog(dialogType),parent);
    }
}
