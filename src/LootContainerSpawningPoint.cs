/*
 * Spawning point for a loot container that adds three placement flags, set in the constructor and
 * read-only afterwards: major city, starting city, or near an outpost.
 */
using UnityEngine;
using worldGenerator.city;


public class LootContainerSpawningPoint : SpawningPoint
{
    private bool _isMajor;
    private bool _isStartCity;
    private bool _isOutPost;
    

    public LootContainerSpawningPoint(WorldNavigator worldNavigator, int type, int viewType, Vector3 position, bool isMajor, bool isStartCity, bool isOutPost) : 
        base(worldNavigator, type, viewType, position)
    {
        this._isMajor = isMajor;
        this._isStartCity = isStartCity;
        this._isOutPost = isOutPost;
    }

    public bool IsMajor => _isMajor;
    public bool IsStartCity => _isStartCity;
    public bool IsOutPost => _isOutPost;
}
