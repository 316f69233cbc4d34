namespace rpg
{
    /// <summary>
    /// Game options the video settings dialog sets: whether the camera moves on a hit.
    /// </summary>
    public static class GameConfig
    {
        public static bool CAMERA_MOVE_ON_HIT_IS_ON = true;
    }
}
