/*
 * Holds the music and sound-effect on-flags and their 0–100 volume levels, and stores them in
 * VGStorage under four keys. Setting a volume also sets the matching flag, with zero meaning off.
 * The music setter also sends the new level to MusicPlayer straight away, while the sound-effect
 * setter notifies nothing. loadSoundOptions overwrites only values whose key exists, so missing
 * keys keep the defaults (on, 100). Because it writes the backing fields directly, loading neither
 * re-derives the flags nor calls MusicPlayer.
 */
using com.tallaro.data;

namespace Assets.Scripts.app
{
    /// <summary>
    /// Настройки звука в игре
    /// </summary>
    public class SoundOptions
    {
        /// <summary>
        /// Flags are stored as ints (1 on, 0 off) and volumes as raw ints.
        /// </summary>
        private const string STORAGE_SFX = "SFX_ON";
        private const string STORAGE_MUSIC = "MUSIC_ON";
        private const string STORAGE_SFX_VOLUME = "SFX_VOL";
        private const string STORAGE_MUSIC_VOLUME = "MUSIC_VOL";

        public const int MAX_VOLUME = 100;

        public bool Music { get; set; } = true;
        public bool Sounds { get; set; } = true;

        private int _sfxVolume = 100;
        private int _musicVolume = 100;



        public int MusicVolume
        {
            get => _musicVolume;
            set
            {
                // Any nonzero value, including a negative one, counts as on: 0 sets Music false,
                // 40 sets Music true.
                _musicVolume = value;

                if (_musicVolume == 0)
                {
                    Music = false;
                }
                else
                {
                    Music = true;
                }

                // MusicPlayer gets the raw value after the flag has already been updated.
                MusicPlayer.UpdateMusicVolume(value);
            }
        }

        public int SfxVolume
        {
            get => _sfxVolume;
            set
            {
                _sfxVolume = value;

                if (_sfxVolume == 0)
                {
                    Sounds = false;
                }
                else
                {
                    Sounds = true;
                }
            }
        }


        public void saveSoundOptions()
        {
            VGStorage.saveInt(STORAGE_SFX, Sounds ? 1 : 0);
            VGStorage.saveInt(STORAGE_MUSIC, Music ? 1 : 0);

            VGStorage.saveInt(STORAGE_SFX_VOLUME, _sfxVolume);
            VGStorage.saveInt(STORAGE_MUSIC_VOLUME, _musicVolume);

            VGStorage.flush();
        }

        public void loadSoundOptions()
        {
            if (VGStorage.hasKey(STORAGE_SFX))
            {
                // Any stored value other than 1 reads as off.
                Sounds = VGStorage.loadInt(STORAGE_SFX) == 1 ? true : false;
            }

            if (VGStorage.hasKey(STORAGE_MUSIC))
            {
                Music = VGStorage.loadInt(STORAGE_MUSIC) == 1 ? true : false;
            }

            if (VGStorage.hasKey(STORAGE_SFX_VOLUME))
            {
                // Assigns the field directly, bypassing the SfxVolume setter, so Sounds comes only
                // from its own key.
                _sfxVolume = VGStorage.loadInt(STORAGE_SFX_VOLUME);
            }

            if (VGStorage.hasKey(STORAGE_MUSIC_VOLUME))
            {
                // Skips the MusicVolume setter as well, so MusicPlayer is not told about the
                // loaded level here.
                _musicVolume = VGStorage.loadInt(STORAGE_MUSIC_VOLUME);
            }
        }
    }
}
