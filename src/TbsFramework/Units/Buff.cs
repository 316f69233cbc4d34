namespace TbsFramework.Units
{
    /// <summary>
    /// A temporary change of a unit, undone when its duration runs out.
    /// </summary>
    public interface Buff
    {
        /// <summary>Turn ends left before the buff is undone.</summary>
        int Duration { get; set; }
        void Undo(Unit unit);
    }
}
