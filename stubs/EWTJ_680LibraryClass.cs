// Stand-in for the EWTJ-680 serial reader library (EWTJ_680Library.EWTJ_680LibraryClass) and its
// reader: a simulated reader on one serial port that holds one MIFARE 1K card. Only the calls
// CardLibrary makes are here; they answer 1 for done and 0 for failed.
using System;
using Stubs;

namespace EWTJ_680Library
{
    public class EWTJ_680LibraryClass
    {
        /// <summary>
        /// The simulated device answers on COM4 only.
        /// </summary>
        private const int PuertoDelLector = 4;

        private static readonly SimulatedCard card = new SimulatedCard(new byte[] { 0x8A, 0x13, 0x6C, 0xD2 });
        private static readonly byte[][] claves = new byte[16][];
        private static int puerto;

        public static int E680_Open_ComPort(int port)
        {
            if (port != PuertoDelLector)
                return 0;
            puerto = port;
            return 1;
        }

        public static int E680_Close_ComPort()
        {
            puerto = 0;
            return 1;
        }

        public static int E680_Set_Readcard_Mode(int mode)
        {
            return puerto != 0 ? 1 : 0;
        }

        public static int E680_Set_Working_Mode(int mode, int option)
        {
            return puerto != 0 ? 1 : 0;
        }

        /// <summary>
        /// The card's UID as ASCII hex text, the rest of the buffer zero.
        /// </summary>
        public static int E680_Request_CardSN(byte[] sn)
        {
            if (puerto == 0)
                return 0;
            Array.Clear(sn, 0, sn.Length);
            string hex = BitConverter.ToString(card.Uid).Replace("-", "");
            for (int i = 0; i < hex.Length; i++)
                sn[i] = (byte)hex[i];
            return 1;
        }

        /// <summary>
        /// Stores a key in one of the reader's 16 key slots.
        /// </summary>
        public static int E680_loadkey(byte keyId, byte[] key)
        {
            if (puerto == 0 || keyId >= claves.Length || key == null || key.Length != 6)
                return 0;
            claves[keyId] = (byte[])key.Clone();
            return 1;
        }

        public static int E680_block_read(byte block, byte keyType, byte keyId, byte[] data)
        {
            if (!Autenticar(block, keyType, keyId))
                return 0;
            Array.Copy(card.Read(block), data, 16);
            return 1;
        }

        /// <summary>
        /// Reads the sector's four blocks, trailer included (64 bytes).
        /// </summary>
        public static int E680_sector_read(byte sector, byte keyType, byte keyId, byte[] data)
        {
            if (!Autenticar(sector * 4, keyType, keyId))
                return 0;
            for (int i = 0; i < 4; i++)
                Array.Copy(card.Read(sector * 4 + i), 0, data, i * 16, 16);
            return 1;
        }

        public static int E680_block_write(byte block, byte keyType, byte keyId, byte[] data)
        {
            return Autenticar(block, keyType, keyId) && card.Write(block, data, 0) ? 1 : 0;
        }

        /// <summary>
        /// Key type 0 authenticates with key A, any other with key B, using the key in the slot.
        /// </summary>
        private static bool Autenticar(int block, byte keyType, byte keyId)
        {
            return puerto != 0 && keyId < claves.Length && card.Authenticate(block, claves[keyId], keyType != 0);
        }
    }
}
