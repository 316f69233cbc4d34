using UnityEngine;

/// <summary>
/// The factory of the units' views (squad members, NPCs, zombies): a prefab per view type, made
/// under the parent. Returns null for a view type with no prefab.
/// </summary>
public class UnitViewFactory : MonoBehaviour
{
    [SerializeField]
    private IntGameobjectDictionary prefabs;

    public UnitView createUnit(int viewType, Transform parent)
    {
        GameObject prefab;
        prefabs.TryGetValue(viewType, out prefab);
        return prefab == null ? null : Instantiate(prefab, parent).GetComponent<UnitView>();
    }
}
