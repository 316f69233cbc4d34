using UnityEngine;

/// <summary>
/// The factory of the chests' views: a prefab per chest view type, made under the parent at the
/// position, holding its container. Returns null for a view type with no prefab.
/// </summary>
public class LootableContainerViewFactory : MonoBehaviour
{
    [SerializeField]
    private IntGameobjectDictionary prefabs;

    public LootableContainerView createContainerView(int viewType, LootableContainer container, Vector3 position, Transform parent)
    {
        GameObject prefab;
        prefabs.TryGetValue(viewType, out prefab);
        if (prefab == null)
        {
            return null;
        }
        LootableContainerView view = Instantiate(prefab, parent).GetComponent<LootableContainerView>();
        view.transform.position = position;
        view.Item = container;
        return view;
    }
}
