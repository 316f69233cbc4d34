/// <summary>
/// A horse in the world.
/// </summary>
public class HorseView : ViewInSpace
{
}
