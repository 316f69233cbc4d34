using UnityEngine;

/// <summary>
/// The factory of the chests' views.
/// </summary>
public class LootableContainerViewFactory : MonoBehaviour
{
}
