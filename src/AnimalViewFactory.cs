using UnityEngine;

/// <summary>
/// The factory of the wild animals' views: a prefab per animal type, made under the parent.
/// Returns null for a type with no prefab.
/// </summary>
public class AnimalViewFactory : MonoBehaviour
{
    [SerializeField]
    private IntGameobjectDictionary prefabs;

    public GameObject createAnimal(int type, Transform parent)
    {
        GameObject prefab;
        prefabs.TryGetValue(type, out prefab);
        return prefab == null ? null : Instantiate(prefab, parent);
    }
}
