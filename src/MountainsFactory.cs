/*
 * Returns the mountain prefab mapped to a type in an inspector-set dictionary, or null if the type
 * is absent.
 */
using UnityEngine;

///Выдает префабы гор по типу.

public class MountainsFactory : MonoBehaviour
{
    [SerializeField]
    private IntGameobjectDictionary prefabs;

    public GameObject GetMountain(int type)
    {
        GameObject obj;
        prefabs.TryGetValue(type, out obj);
        return obj;
    }
}
