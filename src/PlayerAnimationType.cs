/// <summary>
/// The Animator state names of a unit's base layer.
/// </summary>
public static class PlayerAnimationType
{
    public const string BASE_IDLE_ANIM = "Idle";
    public const string BASE_WALK_ANIM = "Walk";
    public const string BASE_RUN_ANIM = "Run";
}
