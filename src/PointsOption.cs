using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Struct for storing the points
/// </summary>
[System.Serializable]
public struct PointsOption
{
    /// <summary>
    /// The struct is serializable so that Unity shows and saves the array in the Inspector.
    /// </summary>
    public Transform[] Points;
}
