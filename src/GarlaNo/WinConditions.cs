namespace GarlaNo
{
    /// <summary>
    /// The main goals a mission can set.
    /// </summary>
    public enum WinConditions
    {
        KillAllEnemies,
        DestroyAllSpawners,
        CollectLoot,
        ReachEndPoint,
        DefendBuildings,
        SurviveWaves
    }
}
