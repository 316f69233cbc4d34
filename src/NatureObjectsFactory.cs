/*
 * A scene component that instantiates rock, stone and plant prefabs, looked up by integer key in
 * serialized dictionaries, as children of its own transform. On Start it stores itself in
 * NatureObjectsManager's static field, which the placement methods use, so it must have started
 * before placement runs. Editor validation logs an error for each prefab that lacks a
 * SceneObjectView.
 */
using UnityEngine;
using worldGenerator.rock;
public class NatureObjectsFactory : MonoBehaviour
{
    [SerializeField] private IntGameobjectDictionary rocksPrefabs;
    [SerializeField] private IntGameobjectDictionary stonesPrefabs;
    [SerializeField] private IntGameobjectDictionary plantsPrefabs;

    private void OnValidate()
    {
        checkCollection(rocksPrefabs);
        checkCollection(stonesPrefabs);
        checkCollection(plantsPrefabs);
    }

    private void checkCollection(IntGameobjectDictionary collection)
    {
        foreach (var gameObject in collection.Values)
        {
            SceneObjectView view = gameObject.GetComponent<SceneObjectView>();
            if (view == null)
            {
                Debug.LogError("please Add component SceneObjectView to:"+gameObject.name);
            }
        }
    }

    private void Start()
    {
        NatureObjectsManager.natureObjectsFactory = this;
    }

    private void Update()
    {
        
    }

    /// <summary>
    /// With type -1, the key is drawn from the shared random in 0..Count-1, which assumes the keys
    /// run from 0 with no gaps. Each draw advances the random, so placement results depend on the
    /// order of calls.
    /// </summary>
    private SceneObjectView instantiateFromCollection(System.Random randomSeed, IntGameobjectDictionary collection, string whatObject, int type = -1)
    {
        if (type == -1)
        {
            type = randomSeed.Next(0, collection.Count);
        }

        // If the key is missing, chosenPrefab is left null.
        collection.TryGetValue(type, out GameObject chosenPrefab);
        GameObject spawnedObject = Instantiate(chosenPrefab, transform);
        if (spawnedObject == null)
        {
            Debug.LogError("ERROR: can't instantiate "+whatObject+" of type:" + type);
            return null;
        }

        SceneObjectView view = spawnedObject.GetComponent<SceneObjectView>();
        // A missing view is logged, and null is still returned to the caller.
        if (view == null)
        {
            Debug.LogError("ERROR: Add SceneObjectView script to:"+spawnedObject.name);
        }

        return view;
    }

    public SceneObjectView createRockView(System.Random randomSeed, int type = -1)
    {
        return instantiateFromCollection(randomSeed, rocksPrefabs, "rock", type);
    }

    public SceneObjectView createStoneView(System.Random randomSeed, int type = -1)
    {
        return instantiateFromCollection(randomSeed, stonesPrefabs, "stone", type);
    }

    public SceneObjectView createPlantView(System.Random randomSeed, int type = -1)
    {
        return instantiateFromCollection(randomSeed, plantsPrefabs, "plant", type);
    }
}
