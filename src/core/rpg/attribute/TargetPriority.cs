/*
 * Six integer priority codes, 0 to 5 with no gaps, and no state.
 */
using com.quarevex;

namespace core.rpg.attribute {
public class TargetPriority : VGObject {
    public const int NEAREST = 0;
    public const int FURTHEST = 1;
    public const int WEAKEST = 2;
    public const int HEALTHIEST = 3;
    public const int SMARTEST = 4;
    public const int RANDOM = 5;

    public TargetPriority() {}
}
}
