namespace core.rpg.unit
{
    /// <summary>
    /// A seeded random source: values from 0 to below 1 (Perk.random).
    /// </summary>
    public interface IControlledRandom
    {
        double random();
    }
}
