/// <summary>
/// Three sizes numbered 1 to 3; default(WorldSize), which is 0, matches none of them.
/// </summary>
public enum WorldSize : int
{
    SMALL = 1,
    MEDIUM = 2,
    LARGE = 3
}
