/*
 * A map object at a fixed position that is created as a non-camp.
 */
using UnityEngine;
using worldGenerator.city;

public class Outpost : MapObject
{
    public Outpost(Vector2 position)
    {
        _position = position;
        _isCamp = false;
    }
}
