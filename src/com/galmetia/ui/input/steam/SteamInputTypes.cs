/*
 * Codes for the kind of a Steam action: digital is 1 and analog is 2.
 */
using com.quarevex;

namespace com.galmetia.ui.input.steam
{
    public class SteamInputTypes : VGObject
    {
        public const int DIGITAL = 1;
        public const int ANALOG = 2;
    }
}
