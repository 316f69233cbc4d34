/*
 * Integer side codes 1 to 4 with no state; no side uses 0.
 */
using com.quarevex;

namespace core.rpg.attribute {
public class TargetSide : VGObject {
    public const int ENEMY = 1;
    public const int ALLY = 2;
    public const int ALL = 3;
    public const int MY_TEAM = 4;

    public TargetSide() {}
}
}
