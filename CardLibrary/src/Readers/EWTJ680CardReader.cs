/*
 * Drives an EWTJ-680 reader through EWTJ_680LibraryClass, whose calls report success by returning
 * 1. Open looks for a serial port, trying port 3 first and then 1 to 16, and sets both reader
 * modes to 0; Close releases the port and forgets it. ReadInfo turns the card serial, which
 * arrives as hex characters, into ID bytes. Every sector read and write first loads the key
 * through LoadKey, using the sector number as the key id. If that load fails, LoadKey reopens the
 * remembered port, requests the card serial again and tries once more. Block calls then try one
 * key type and, if that fails, retry with a second before throwing.
 */
using System;
using EWTJ_680Library;

using CardLibrary.Cards;

namespace CardLibrary.Readers
{
    /// <summary>
    /// Keeps only whether a port is open and which one it is, so that Open can return early and
    /// LoadKey can reopen the same port.
    /// </summary>
    public class EWTJ680CardReader : ICardReader
    {
        #region Constants

        /// <summary>
        /// Means that no port is remembered, in which case LoadKey reopens port 3.
        /// </summary>
        private const int EMPTY_PORT_NUMBER = 0;

        #endregion

        #region Members

        private int portNumber;
        /// <summary>
        /// Set only after a port opens and both modes are set. While it is true, Open returns true
        /// at once without touching the hardware.
        /// </summary>
        private bool connectionOpen;

        #endregion

        public bool Open()
        {
            if (connectionOpen)
            {
                return true;
            }

            bool opened = false;

            // Port 3 is probed before the loop, and the loop skips it so it is not opened twice.
            if (EWTJ_680LibraryClass.E680_Open_ComPort(3) == 1)
            {
                EWTJ_680LibraryClass.E680_Set_Readcard_Mode(0);
                EWTJ_680LibraryClass.E680_Set_Working_Mode(0, 0);
                connectionOpen = true;
                portNumber = 3;
                return true;
            }

            // The loop stops at the first port that opens. If none of ports 1 to 16 opens, the
            // state stays closed and false is returned.
            for (int port = 1; port <= 16 && !opened; port++)
            {
                if (port != 3 && EWTJ_680LibraryClass.E680_Open_ComPort(port) == 1)
                {
                    opened = true;
                    EWTJ_680LibraryClass.E680_Set_Readcard_Mode(0);
                    EWTJ_680LibraryClass.E680_Set_Working_Mode(0, 0);
                    connectionOpen = true;
                    portNumber = port;
                }
            }

            return opened;
        }

        public void Close()
        {
            try
            {
                // Any exception from the library close is swallowed, so the flag and port below
                // are always reset.
                EWTJ_680LibraryClass.E680_Close_ComPort();
            }
            catch (Exception)
            {
            }

            connectionOpen = false;
            portNumber = EMPTY_PORT_NUMBER;
        }

        public CardInfo ReadInfo()
        {
            // The library fills up to 20 bytes; bytes it leaves at 0 are skipped when the text is
            // built below.
            byte[] serialBuffer = new byte[20];
            string serial = "";
            EWTJ680CardInfo cardInfo = null;

            try
            {
                int ret = EWTJ_680LibraryClass.E680_Request_CardSN(serialBuffer);
                // Any return other than 1 leaves cardInfo null, and null is what the caller
                // receives.
                if (ret == 1)
                {
                    cardInfo = new EWTJ680CardInfo();

                    foreach (byte b in serialBuffer)
                    {
                        // Each byte is treated as a character. A byte above 127 becomes negative,
                        // ConvertFromUtf32 then throws, and the catch returns the object with no
                        // ID set.
                        sbyte character = (sbyte)b;
                        if (character != 0)
                        {
                            serial += char.ConvertFromUtf32(Convert.ToInt32(character));
                        }
                    }

                    // Pairs of hex characters become bytes: the text A1B2 gives { 0xA1, 0xB2 } and
                    // IDLen 2. Text of odd length or with a non-hex character throws, and the
                    // catch again returns the object without an ID.
                    byte[] id = new byte[serial.Length / 2];
                    for (int i = 0; i < serial.Length; i += 2)
                    {
                        id[i / 2] = Convert.ToByte(serial.Substring(i, 2), 16);
                    }

                    cardInfo.ID = id;
                    cardInfo.IDLen = Convert.ToByte(id.Length);
                }
            }
            catch (Exception)
            {
            }

            return cardInfo;
        }

        public CardInfo ReadInfo(string reader)
        {
            return ReadInfo();
        }

        public byte[] ReadSector(EWTJ680CardInfo info, byte sector, byte[] key)
        {
            return ReadMifare(info, sector, key);
        }

        public byte[] ReadSectorComplete(EWTJ680CardInfo info, byte sector, byte[] key)
        {
            return ReadMifareComplete(info, sector, key);
        }

        private byte[] ReadMifare(EWTJ680CardInfo info, byte sector, byte[] key)
        {
            byte[] data = new byte[48];
            byte[] blockBuffer = new byte[16];

            // The key id is the sector number, and the same sector is passed again to each block
            // read.
            if (!LoadKey(sector, key))
            {
                throw new Exception("EWTJ680 API: Cannot load key of sector" + sector);
            }

            // Reads blocks sector * 4 to sector * 4 + 2, so sector 2 gives blocks 8, 9 and 10.
            // Each block retries with key type 1 if key type 0 fails.
            for (int i = 0; i < 3; i++)
            {
                byte keyType = 0;
                int ret = EWTJ_680LibraryClass.E680_block_read((byte)(sector * 4 + i), keyType, sector, blockBuffer);
                if (ret != 1)
                {
                    keyType = 1;
                    ret = EWTJ_680LibraryClass.E680_block_read((byte)(sector * 4 + i), keyType, sector, blockBuffer);
                    if (ret != 1)
                    {
                        throw new Exception(string.Format("EWTJ680 API: Cannot read sector {0}. Please verify security settings", sector));
                    }
                }

                Array.Copy(blockBuffer, 0, data, i * 16, 16);
            }

            // For sector 0 the first block is dropped, and bytes 16 to 47 come back as a 32-byte
            // array.
            if (sector == 0)
            {
                byte[] data2 = new byte[32];
                Array.Copy(data, 16, data2, 0, 32);
                return data2;
            }

            return data;
        }

        private byte[] ReadMifareComplete(EWTJ680CardInfo info, byte sector, byte[] key)
        {
            byte[] data = new byte[64];

            if (!LoadKey(sector, key))
            {
                throw new Exception("EWTJ680 API: Cannot load key of sector" + sector);
            }

            byte keyType = 0;
            // One call fills all 64 bytes (four blocks) of the sector, with key type 1 as the
            // fallback.
            int ret = EWTJ_680LibraryClass.E680_sector_read(sector, keyType, sector, data);
            if (ret != 1)
            {
                keyType = 1;
                ret = EWTJ_680LibraryClass.E680_sector_read(sector, keyType, sector, data);
                if (ret != 1)
                {
                    throw new Exception(string.Format("EWTJ680 API: Cannot read sector {0}. Please verify security settings", sector));
                }
            }

            return data;
        }

        private bool LoadKey(byte keyId, byte[] keyValue)
        {
            // Serves only as the target of the serial request made after the port is reopened.
            byte[] serialBuffer = new byte[20];

            int ret = EWTJ_680LibraryClass.E680_loadkey(keyId, keyValue);
            // When a load fails, the port is closed and reopened and the card serial is requested
            // again before one more try. Errors during this recovery are swallowed, and only the
            // result of the second load counts.
            if (ret != 1)
            {
                try
                {
                    EWTJ_680LibraryClass.E680_Close_ComPort();
                    EWTJ_680LibraryClass.E680_Open_ComPort(portNumber != EMPTY_PORT_NUMBER ? portNumber : 3);
                    EWTJ_680LibraryClass.E680_Request_CardSN(serialBuffer);
                }
                catch (Exception)
                {
                }

                ret = EWTJ_680LibraryClass.E680_loadkey(keyId, keyValue);
            }

            return ret == 1;
        }

        public void WriteSector(EWTJ680CardInfo info, byte sector, byte[] key, byte[] data)
        {
            WriteMifare(info, sector, key, data);
        }

        public void WriteBlock(EWTJ680CardInfo info, byte sector, byte block, byte[] key, byte[] data)
        {
            WriteMifare(info, sector, block, key, data);
        }

        private void WriteMifare(EWTJ680CardInfo info, byte sector, byte[] key, byte[] data)
        {
            if (data == null)
            {
                return;
            }

            // The write goes ahead whatever LoadKey returns, so a key that did not load shows up
            // as a write error below.
            LoadKey(sector, key);

            if (sector != 0)
            {
                // Both lengths are accepted for any nonzero sector, but for sectors below 32 only
                // the first 48 bytes are written.
                if ((data.Length != 48) && (data.Length != 240))
                {
                    throw new Exception(Localization.Strings.Longitud48);
                }

                // A sector below 32 takes the first 48 bytes, in blocks sector * 4 to sector * 4 + 2;
                // a large sector of a 4K card (32 and above, 16 blocks from block
                // 128 + (sector - 32) * 16) takes every block the data holds.
                int firstBlock = CardInfo.FirstBlock(sector);
                for (int i = 0; i < (sector < 32 ? 3 : data.Length / 16); i++)
                {
                    byte[] temp = new byte[16];
                    byte keyType = 0;

                    Array.Copy(data, i * 16, temp, 0, 16);

                    int ret = EWTJ_680LibraryClass.E680_block_write((byte)(firstBlock + i), keyType, sector, temp);
                    if (ret != 1)
                    {
                        // Writes fall back to key type 3, whereas reads fall back to key type 1.
                        keyType = 3;
                        ret = EWTJ_680LibraryClass.E680_block_write((byte)(firstBlock + i), keyType, sector, temp);
                        if (ret != 1)
                        {
                            throw new Exception(string.Format("EWTJ680 API: Cannot write sector {0}. Please verify security settings", sector));
                        }
                    }
                }
                return;
            }

            // Sector 0 writes only blocks 1 and 2, from the first 32 bytes; block 0 is not
            // touched.
            if (data.Length < 32)
            {
                throw new Exception(Localization.Strings.Longitud32);
            }

            byte[] block1 = new byte[16];
            byte[] block2 = new byte[16];

            Array.Copy(data, 0, block1, 0, 16);
            Array.Copy(data, 16, block2, 0, 16);

            byte writeKeyType = 0;
            int result = EWTJ_680LibraryClass.E680_block_write(1, writeKeyType, sector, block1);
            if (result != 1)
            {
                writeKeyType = 3;
                result = EWTJ_680LibraryClass.E680_block_write(1, writeKeyType, sector, block1);
                if (result != 1)
                {
                    throw new Exception(string.Format("EWTJ680 API: Cannot write sector {0}. Please verify security settings", sector));
                }
            }

            // writeKeyType carries over from block 1, so if block 1 needed type 3, block 2 starts
            // with type 3 as well.
            result = EWTJ_680LibraryClass.E680_block_write(2, writeKeyType, sector, block2);
            if (result != 1)
            {
                writeKeyType = 3;
                result = EWTJ_680LibraryClass.E680_block_write(2, writeKeyType, sector, block2);
                if (result != 1)
                {
                    throw new Exception(string.Format("EWTJ680 API: Cannot write sector {0}. Please verify security settings", sector));
                }
            }
        }

        private void WriteMifare(EWTJ680CardInfo info, byte sector, byte block, byte[] key, byte[] data)
        {
            // A null data array throws here, unlike the sector overload, which ignores it.
            if (data.Length != 16)
            {
                throw new Exception(Localization.Strings.Longitud16);
            }

            LoadKey(sector, key);

            byte keyType = 0;
            // For example, sector 2, block 1 gives address 9.
            byte nBlockAddr = (byte)(sector * 4 + block);

            int ret = EWTJ_680LibraryClass.E680_block_write(nBlockAddr, keyType, sector, data);
            if (ret != 1)
            {
                keyType = 3;
                ret = EWTJ_680LibraryClass.E680_block_write(nBlockAddr, keyType, sector, data);
                if (ret != 1)
                {
                    throw new Exception(string.Format("EWTJ680 API: Cannot write sector {0}. Please verify security settings", sector));
                }
            }
        }
    }
}
