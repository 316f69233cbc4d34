using UnityEngine;

/// <summary>
/// Gives horse prefabs by horse type.
/// </summary>
public class HorseViewFactory : MonoBehaviour
{
    [SerializeField]
    private IntGameobjectDictionary prefabs;

    /// <summary>
    /// Returns null for a type with no prefab.
    /// </summary>
    public HorseView GetHorse(int type)
    {
        GameObject prefab;
        prefabs.TryGetValue(type, out prefab);
        return prefab == null ? null : prefab.GetComponent<HorseView>();
    }
}
