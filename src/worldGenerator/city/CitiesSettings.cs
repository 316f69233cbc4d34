/*
 * Editor-created settings asset for city generation. It holds the spacing and retry limits for
 * placement, separate count and radius ranges for major and minor cities, and street layout sizes
 * in cells.
 */
using UnityEngine;

namespace worldGenerator.city
{
    [CreateAssetMenu(fileName = "CitiesSettings", menuName = "ScriptableObjects/CitiesSettings")]
    public class CitiesSettings : ScriptableObject
    {
        public int MinDistanceBetweenCities;
        public int MaxTriesToPlaceCity;
        
        public CitySettings MajorCities;
        public CitySettings MinorCities;
        
        [Header("Streets config:")]
        public int RoadWidthCells = 5;
        public int MaxHouseWidth = 20;
    }


    [System.Serializable]
    public class CitySettings
    {
        public int DesiredCitiesAmount;
        public int CityMinRadius;
        public int CityMaxRadius;
    }
}
