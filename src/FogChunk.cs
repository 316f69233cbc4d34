using UnityEngine;

/// <summary>
/// A piece of the fog plane over the world in map mode; its renderer carries the fog-of-war
/// material that FogOfWarManager draws into.
/// </summary>
public class FogChunk : MonoBehaviour
{
}
