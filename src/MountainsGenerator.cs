/*
 * A plain class, not a MonoBehaviour, with one parameterless public method.
 */
using UnityEngine;

public class MountainsGenerator
{
    public void generateMountains()
    {
        
    }
}
