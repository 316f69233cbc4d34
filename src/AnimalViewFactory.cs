using UnityEngine;

/// <summary>
/// The factory of the wild animals' views.
/// </summary>
public class AnimalViewFactory : MonoBehaviour
{
}
