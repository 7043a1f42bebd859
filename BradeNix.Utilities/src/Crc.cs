/*
 * Computes the CRC-32 of the zlib/IEEE polynomial (reflected 0xEDB88320) over a part of a byte
 * array. The seed is the CRC of the bytes before, so a long run can be checked in pieces:
 * Crc32(b, seed: Crc32(a)) == Crc32(a + b). The event file's VKEY form holds this CRC.
 */
namespace BradeNix.Utilities
{
    public static class Crc
    {
        private static readonly uint[] table = CreateTable();

        private static uint[] CreateTable()
        {
            uint[] result = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                }
                result[n] = c;
            }
            return result;
        }

        /// <summary>
        /// Returns the CRC-32 of count bytes of data from offset, continuing the CRC given as seed (0 to start).
        /// </summary>
        public static int Crc32(byte[] data, int offset, int count, int seed = 0)
        {
            uint crc = ~(uint)seed;
            for (int i = offset; i < offset + count; i++)
            {
                crc = table[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
            }
            return (int)~crc;
        }
    }
}
