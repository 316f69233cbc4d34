using UnityEngine;

/// <summary>
/// A world position a unit is sent to; two positions are the same when they fall in the same
/// one-unit cell of the ground.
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

    public bool isSame(CellPosition other)
    {
        return Mathf.RoundToInt(X) == Mathf.RoundToInt(other.X) && Mathf.RoundToInt(Z) == Mathf.RoundToInt(other.Z);
    }

    public Vector3 getVector3Position()
    {
        return new Vector3(X, Y, Z);
    }
}
