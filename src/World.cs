using System;
using UnityEngine;

/// <summary>
/// The world root. On start it registers with the navigator and has the world generator build a
/// world of its size; once the world is generated, its Update runs the game clock
/// (WorldNavigator.NOW), in game seconds of TimeCompression per real second.
/// </summary>
public class World : MonoBehaviour
{
    [SerializeField] private WorldSize _worldSize = WorldSize.SMALL;

    public bool IsWorldGenerated { get; set; }

    private void Start()
    {
        WorldNavigator worldNavigator = WorldNavigator.instance;
        worldNavigator.World = this;
        worldNavigator.WorldSceneObjectsAccessor.WorldGenerator.Generate(_worldSize);
    }

    private void Update()
    {
        if (!IsWorldGenerated)
        {
            return;
        }

        WorldNavigator.NOW = WorldNavigator.NOW.AddSeconds(Time.deltaTime * WorldNavigator.instance.TimeCompression);
    }

    /// <summary>
    /// The clock starts again from the present moment.
    /// </summary>
    public void resetGameTime()
    {
        WorldNavigator.NOW = DateTime.Now;
    }
}
