using UnityEngine;
using worldGenerator;

/// <summary>
/// Places the spawning points of wild animals on random flat points outside cities and outposts.
/// </summary>
public class AnimalSpawningManager : PlaceWorldObjectsManager
{
    /// <summary>
    /// Aims for NumOfAnimals points; after 100 draws per point it stops with an error log.
    /// </summary>
    public void placeAnimalSpawningPointsOnStart(WorldObjectsSettings worldObjectsSettings)
    {
        var flatPoints = _flatmap.flatPoints;
        var points = 0;
        var iterCount = 0;
        while (points < worldObjectsSettings.NumOfAnimals)
        {
            var spawnPoint = flatPoints[_randomSeed.Next(flatPoints.Count)];

            if (!isIntersectsWithCityOrOutPost(spawnPoint.x, spawnPoint.y) &&
                tryPlaceAnimalSpawningPoint(spawnPoint.x, spawnPoint.y))
            {
                points++;
            }

            iterCount++;
            if (iterCount > worldObjectsSettings.NumOfAnimals * 100)
            {
                Debug.LogError("Too long loop in placeAnimalSpawningPointsOnStart");
                return;
            }
        }
    }

    /// <summary>
    /// Requires 4 units of clearance from world objects and spawning points. The map y becomes
    /// world z.
    /// </summary>
    private bool tryPlaceAnimalSpawningPoint(int x, int y)
    {
        if (isIntersectsWithWorldObjects(x, y, 4f) || checkIntersectionWithSpawningPoints(x, y, 4f))
        {
            return false;
        }

        SpawningPoint spawningPoint = new SpawningPoint(_worldNavigator, UnitType.ANIMAL, 0, new Vector3(x, 0.17f, y));
        _worldNavigator.UnitsController.SpawningPoints.Add(spawningPoint);
        return true;
    }
}
