/// <summary>
/// A stack of ammo of one type (an ItemType ammo id), which weapons of that ammo type load.
/// </summary>
public class BulletItem : GazItem
{
}
