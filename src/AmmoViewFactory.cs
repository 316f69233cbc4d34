/// <summary>
/// The factory of the ammo items' views.
/// </summary>
public class AmmoViewFactory : ItemViewFactory
{
}
