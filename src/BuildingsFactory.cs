/*
 * Builds building views from a serialized list of prefabs, where the building type is the list
 * index, and passes that type to the new view's container setup.
 */
using System.Collections.Generic;
using UnityEngine;
using worldGenerator.city.building;
using DG.Tweening;

public class BuildingsFactory : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> _buildingsPrefabs = new List<GameObject>();
    
    public BuildingView GetBuildingView(int type)
    {
        // The type must lie in 0..Count-1; if the prefab has no BuildingView, the view is null,
        // init is skipped and null is returned.
        BuildingView view = Instantiate(_buildingsPrefabs[type]).GetComponent<BuildingView>();
        if(view != null)
        {
            view.initContainer(type);
        }
        return view;
    }

    public int Count()
    {
        return _buildingsPrefabs.Count;
    }

    public List<GameObject> buildingsPrefabs => _buildingsPrefabs;
}
