using UnityEngine;

public static class GameObjectExtensions
{
    /// <summary>
    /// Puts the object, and with includeChildren its whole subtree, on the layer.
    /// </summary>
    public static void SetLayer(this GameObject gameObject, int layer, bool includeChildren = false)
    {
        gameObject.layer = layer;
        if (!includeChildren)
        {
            return;
        }

        foreach (Transform child in gameObject.transform)
        {
            child.gameObject.SetLayer(layer, true);
        }
    }
}
