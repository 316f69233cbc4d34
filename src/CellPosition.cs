using UnityEngine;

/// <summary>
/// A world position a unit is sent to.
/// </summary>
public class CellPosition
{
    public CellPosition(Vector3 position)
    {
        X = position.x;
        Y = position.y;
        Z = position.z;
    }

    public float X { get; }
    public float Y { get; }
    public float Z { get; }
}
