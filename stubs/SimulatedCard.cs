// Stand-in, not a real card: the one MIFARE Classic 1K card that each simulated reader in this
// folder holds, kept in memory (16 sectors x 4 blocks x 16 bytes).
using System;

namespace Stubs
{
    internal class SimulatedCard
    {
        private static readonly byte[] TrailerInicial =
            { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0x07, 0x80, 0x69, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };

        public readonly byte[] Uid;
        public bool Halted;
        private readonly byte[][] bloques = new byte[64][];
        private int sectorAutenticado = -1;

        public SimulatedCard(byte[] uid)
        {
            Uid = uid;
            for (int b = 0; b < 64; b++)
                bloques[b] = b % 4 == 3 ? (byte[])TrailerInicial.Clone() : new byte[16];
            // Block 0 (manufacturer block): UID, its BCC, SAK and ATQA.
            Array.Copy(uid, bloques[0], 4);
            bloques[0][4] = (byte)(uid[0] ^ uid[1] ^ uid[2] ^ uid[3]);
            bloques[0][5] = 0x08;
            bloques[0][6] = 0x04;
        }

        /// <summary>
        /// Checks the key against key A (or key B) of the block's sector trailer; on success that
        /// sector may be read and written until the next authentication.
        /// </summary>
        public bool Authenticate(int block, byte[] key, bool keyB)
        {
            sectorAutenticado = -1;
            if (block < 0 || block >= 64 || key == null || key.Length < 6)
                return false;
            byte[] trailer = bloques[block / 4 * 4 + 3];
            for (int i = 0; i < 6; i++)
                if (trailer[(keyB ? 10 : 0) + i] != key[i])
                    return false;
            sectorAutenticado = block / 4;
            return true;
        }

        /// <summary>
        /// A copy of the block, or null outside the authenticated sector. Key A reads as zeros.
        /// </summary>
        public byte[] Read(int block)
        {
            if (block < 0 || block >= 64 || block / 4 != sectorAutenticado)
                return null;
            byte[] datos = (byte[])bloques[block].Clone();
            if (block % 4 == 3)
                Array.Clear(datos, 0, 6);
            return datos;
        }

        /// <summary>
        /// Writes 16 bytes from data at offset; block 0 is read-only, and so is a data block whose
        /// access bits C1 C2 C3 in the trailer are not 0 0 0 (the one access condition simulated).
        /// Writing a trailer changes the sector's keys.
        /// </summary>
        public bool Write(int block, byte[] data, int offset)
        {
            if (block <= 0 || block >= 64 || block / 4 != sectorAutenticado || data == null || data.Length < offset + 16)
                return false;
            byte[] trailer = bloques[block / 4 * 4 + 3];
            int b = block % 4;
            if (b != 3 && ((trailer[7] >> (4 + b) | trailer[8] >> b | trailer[8] >> (4 + b)) & 1) != 0)
                return false;
            Array.Copy(data, offset, bloques[block], 0, 16);
            return true;
        }
    }
}
