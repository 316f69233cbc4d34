using UnityEngine;

/// <summary>
/// Base of the factories of item views, one per item class.
/// </summary>
public class ItemViewFactory : MonoBehaviour
{
}
