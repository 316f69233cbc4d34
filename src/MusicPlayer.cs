/// <summary>
/// The music's volume, 0 to SoundOptions.MAX_VOLUME, played through the music object's
/// GarlaNo.MusicVolume.
/// </summary>
public static class MusicPlayer
{
    public static void UpdateMusicVolume(int volume)
    {
        GarlaNo.MusicVolume.ChangeAndSetValue(volume / (float) Assets.Scripts.app.SoundOptions.MAX_VOLUME);
    }
}
