/// <summary>
/// Простая структура для представления пары целых чисел.
/// </summary>
public struct Pair
{
    /// <summary>
    /// A value type, so copies are independent; default is (0, 0).
    /// </summary>
    public int First;
    public int Second;

    public Pair(int first, int second)
    {
        First = first;
        Second = second;
    }
}
