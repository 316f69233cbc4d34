using UnityEngine;
using worldGenerator;
using worldGenerator.city;

/// <summary>
/// Places the spawning points of tamed horses in the free cells of every city, the starting city
/// included.
/// </summary>
public class HorseSpawningManager : PlaceWorldObjectsManager
{
    /// <summary>
    /// NumOfHorsesInCity points per city; a city is left after 100 draws per horse.
    /// </summary>
    public void placeHorsesSpawningPointsOnStart(WorldObjectsSettings worldObjectsSettings)
    {
        foreach (City city in _cityManager.Cities)
        {
            int count = worldObjectsSettings.NumOfHorsesInCity;
            int iterCount = 0;
            while (count != 0 && iterCount < worldObjectsSettings.NumOfHorsesInCity * 100)
            {
                iterCount++;
                int cellX = _randomSeed.Next(0, city.grid.width);
                int cellY = _randomSeed.Next(0, city.grid.height);
                if (!city.grid.isAreaFree(cellX, cellY, 1, 1))
                {
                    continue;
                }

                Vector2 coord = city.getCellWorldCoordAt(cellX, cellY);
                if (tryPlaceHorseSpawningPoint((int) coord.x, (int) coord.y))
                {
                    count--;
                }
            }
        }
    }

    private bool tryPlaceHorseSpawningPoint(int x, int y)
    {
        if (isIntersectsWithWorldObjects(x, y, 2f) || checkIntersectionWithSpawningPoints(x, y, 4f))
        {
            return false;
        }

        SpawningPoint spawningPoint = new SpawningPoint(_worldNavigator, UnitType.HORSE, 0, new Vector3(x, 0.17f, y));
        _worldNavigator.UnitsController.SpawningPoints.Add(spawningPoint);
        return true;
    }
}
