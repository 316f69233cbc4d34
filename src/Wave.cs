using System;
using UnityEngine;

/// <summary>
/// A wave of zombies the AI sends in: the units, where they come from, and where the camera looks
/// meanwhile.
/// </summary>
[Serializable]
public class Wave
{
    public WaveSpawnPoint[] WaveSpawnPoints = new WaveSpawnPoint[0];
    public GameObject[] Units = new GameObject[0];
    public Transform CameraPosition;
}
