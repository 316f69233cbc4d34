/*
 * Integer auto-casting codes with no state; NONE is the only negative one.
 */
using com.quarevex;

namespace core.rpg.attribute {
public class AutoCasting : VGObject {
    public const int NONE = -1;
    public const int ALWAYS = 0;
    public const int WHEN_TARGETS_FOUND = 1;

    public AutoCasting() {}
}
}
