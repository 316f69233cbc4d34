/*
 * Holds two string constants naming big-endian and little-endian byte order.
 */
using System;
using com.quarevex;

namespace com.galmetia.utils.serialization
{
    public class Endian : VGObject
    {
        public const String _BIG_ENDIAN = "bigEndian";
        public const String _LITTLE_ENDIAN = "littleEndian";
    }
}
