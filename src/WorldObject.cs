/*
 * Wraps a scene view as a placeable world object for the chunk system. It puts the view under a
 * new container GameObject, keeps a local bounds rect taken from the view, and derives global
 * bounds centred on its map position. Setting position moves the container to (x, 0, y) in world
 * space and refreshes the global bounds. Visibility switches the container on or off. The
 * constructor needs a non-null view.
 */
using UnityEngine;
using core.common.map.chunk;
using System;
using com.galmetia.app.common;
using worldGenerator.rock;

public class WorldObject : ISceneObject, IChunkMember
{
    /// <summary>
    /// Static and false by default, which makes drawGizmo return at once.
    /// </summary>
    private static bool BEBUG_DRAW;

    private Vector2 _position;
    private ChunkData _chunkData;
    private Rect _bounds;
    private GameObject _container;
    private SceneObjectView _sceneObject;
    private Rect _globalBounds;
    private bool _visible = true;

    public WorldObject(SceneObjectView view)
    {
        _sceneObject = view;
        initContainer();
        // The bounds must be read before ChunkData and the two update calls use them.
        _bounds = view.bounds;
        _chunkData = new ChunkData(this);
        updateBounds();
        updateGlobalBounds();
    }

    /// <summary>
    /// Re-parents the view under the container while keeping its local offset, and puts the
    /// container where the view's parent was. A second call does nothing.
    /// </summary>
    public void initContainer()
    {
        if (_container == null)
        {
            _container = new GameObject("World Object: " + _sceneObject.gameObject.name);
            
            Transform parent = _sceneObject.transform.parent;
            Vector3 localPosition = _sceneObject.transform.localPosition;
            _sceneObject.transform.SetParent(_container.transform);
            _sceneObject.transform.localPosition = localPosition;
            _container.transform.SetParent(parent);
        }
    }

    public Vector2 position
    {
        get
        {
            return _position;
        }

        set
        {
            _position = value;
            // Map y becomes world z, and global bounds are refreshed so chunk checks see the new
            // place.
            _container.transform.position = new Vector3(_position.x, 0, _position.y);
            updateGlobalBounds();
        }
    }

    public double x => _position.x;

    public double width => _bounds.width;

    public double height => _bounds.height;

    public double y => _position.y;

    /// <summary>
    /// Implemented explicitly, so it is reachable only through ISceneObject.
    /// </summary>
    bool ISceneObject.visible
    {
        get { return _visible; }
        set
        {
            _visible = value;
            _container.SetActive(value);
        }
    }

    public Rect globalBounds => _globalBounds;

    public ChunkData getChunkData()
    {
        return _chunkData;
    }

    public void updateBounds()
    {
        _chunkData.updateBounds(_bounds);
    }

    public void updateGlobalBounds()
    {
        // Subtracting half the size centres the rect on the position. Position (10, 20) with
        // bounds 4 by 6 spans x 8..12 and y 17..23.
        _globalBounds = new Rect(_position.x - _bounds.width/2, _position.y - _bounds.height/2, _bounds.width, _bounds.height);
    }

    public void drawGizmo()
    {
        if (!BEBUG_DRAW)
        {
            return;
        }

        Gizmos.color = Color.red;
        Gizmos.DrawWireCube(new Vector3(_position.x, 0, _position.y), new Vector3(_bounds.size.x, 1f, _bounds.size.y));
        Gizmos.color = Color.white;
    }
}
