using UnityEngine;

/// <summary>
/// The application root; com.quarevex.PlatformDependentApp derives from it.
/// </summary>
public class GAZApplication : MonoBehaviour
{
}
