using UnityEngine;

namespace worldGenerator
{
    /// <summary>
    /// How many objects and spawning points the generator places in a world of one size.
    /// </summary>
    [CreateAssetMenu(fileName = "WorldObjectsSettings", menuName = "ScriptableObjects/WorldObjectsSettings")]
    public class WorldObjectsSettings : ScriptableObject
    {
        public int NumOfRocks;
        public int NumOfStones;
        public int NumOfPlants;

        public int MIN_NUMBER_OF_ZOMBIE_NEAR_OUTPOST;
        public int MAX_NUMBER_OF_ZOMBIE_NEAR_OUTPOST;

        public int NumOfAnimals;
        public int NumOfHorsesInCity;
    }
}
