/*
 * Drives a VELDETO6600 MIFARE reader over USB through CV6600Library. ReadInfo first hands the key
 * of six 0xFF bytes, as key A, to MF_StoreKeyToEE for sectors 0 to 14. It then requests a card and
 * keeps its serial number. Every read and write passes its own key to SetReaderKey for the sector
 * first, then calls MF_HLRead or MF_HLWrite by block number. Library codes for no card, wrong key
 * and a card communication error become localized exceptions, and any other non-zero code becomes
 * an unknown error.
 */
using System;
using System.Windows;
using CV6600Library;
using CardLibrary.Cards;
using CardLibrary;
using CardLibrary.Localization;

namespace CardLibrary.Readers
{
    class VELDETO6600CardReader : ICardReader
    {
        #region Implementation of ICardReader

        /// <summary>
        /// Both calls always run. Success needs the communication type call to return 0 and the USB
        /// search to return a positive value.
        /// </summary>
        public bool Open()
        {
            int modo = CV6600Library.VELDETO6600.CV_SetCommunicationType(1);
            int puerto = CV6600Library.VELDETO6600.SearchAndOpenUSBPorts();
            return (puerto > 0 && modo == 0);
        }

        public void Close()
        {
            CV6600Library.VELDETO6600.CloseComm();
        }

        public CardInfo ReadInfo()
        {
            return FindCard();
        }

        /// <summary>
        /// This reader ignores the name and always returns null.
        /// </summary>
        public CardInfo ReadInfo(string reader)
        {
            return null;
        }

        #endregion

        #region Find

        /// <summary>
        /// Any failed key store throws from SetReaderKey, so this method throws rather than
        /// returning null when the device does not answer. A failed card request gives null.
        /// </summary>
        private VELDETO6600CardInfo FindCard()
        {
            VELDETO6600CardInfo lCard = new VELDETO6600CardInfo();

            byte[] llave = { 255, 255, 255, 255, 255, 255 };
            for (byte x = 0; x < 15; x++)
            {
                SetReaderKey(x, llave);
            }
            byte[] size = new byte[1];
            // Tells MF_HLRequest that the id buffer holds up to 8 bytes.
            size[0] = 8;
            byte[] id = new byte[8];
            // With no card, or any other failed request, there is no card info to give.
            if (CV6600Library.VELDETO6600.MF_HLRequest(0, 0, size, id) != 0)
            {
                return null;
            }
            // Only the first size[0] bytes are kept, so ID and IDLen always agree.
            byte[] actual = new byte[size[0]];
            Array.Copy(id, actual, actual.Length);
            lCard.ID = actual;
            lCard.IDLen = (byte)actual.Length;
            return lCard;
        }

        #endregion

        #region Read

        /// <summary>
        /// Stores key A for one sector in the reader and throws with a fixed message rather than a
        /// Strings entry. Every card read and write in this class calls it before touching the
        /// card.
        /// </summary>
        private void SetReaderKey(byte sector, byte[] key)
        {
            if (CV6600Library.VELDETO6600.MF_StoreKeyToEE(0, CV6600Library.VELDETO6600.LG_USE_KEY_A, sector, key) != 0)
            {
                throw new Exception("No se pudo comunicar con el dispositivo");
            }
        }
        public byte[] ReadSector(VELDETO6600CardInfo info, byte sector, byte[] key)
        {
            return ReadMifare(info, sector, key);
        }

        public byte[] ReadSectorComplete(VELDETO6600CardInfo info, byte sector, byte[] key)
        {
            return ReadMifareComplete(info, sector, key);
        }

        /// <summary>
        /// Reads three data blocks from block sector * 4. Example: sector 5 reads blocks 20 to 22,
        /// 48 bytes. Sector 0 returns only blocks 1 and 2.
        /// </summary>
        private byte[] ReadMifare(VELDETO6600CardInfo info, byte sector, byte[] key)
        {
            SetReaderKey(sector, key);

            int ret;
            byte[] data = new byte[48];
            byte[] serial = new byte[16];

            ret = CV6600Library.VELDETO6600.MF_HLRead(0, 0, (byte)(sector * 4), 3, serial, data);

            // Library codes handled here: no card, wrong key and lost communication; any other
            // non-zero is reported as unknown.
            if (ret == CV6600Library.VELDETO6600.LG_NOTAG_ERR)
            {
                throw new Exception(Strings.TarjetaNoEncontrada);
            }
            if (ret == CV6600Library.VELDETO6600.LG_MF_AUTHERR)
            {
                throw new Exception(Strings.ContraseñaInvalida);
            }
            if (ret == CV6600Library.VELDETO6600.LG_CRD_ERR)
            {
                throw new Exception(Strings.ComunicacionPerdida);
            }
            if (ret != 0)
            {
                throw new Exception(Strings.ErrorDesconocido);
            }

            if (sector == 0)
            {
                byte[] sectorData = new byte[32];
                Array.Copy(data, 16, sectorData, 0, 32);
                return sectorData;
            }
            else
            {
                return data;
            }
        }

        /// <summary>
        /// Reads four blocks, trailer included, from block sector * 4. Example: sector 2 gives
        /// blocks 8 to 11 as 64 bytes. It has no 256-byte large-sector form.
        /// </summary>
        private byte[] ReadMifareComplete(VELDETO6600CardInfo info, byte sector, byte[] key)
        {
            SetReaderKey(sector, key);

            int ret;
            byte[] data = new byte[64];
            byte[] serial = new byte[16];

            ret = CV6600Library.VELDETO6600.MF_HLRead(0, 0, (byte)(sector * 4), 4, serial, data);

            if (ret == CV6600Library.VELDETO6600.LG_NOTAG_ERR)
            {
                throw new Exception(Strings.TarjetaNoEncontrada);
            }
            if (ret == CV6600Library.VELDETO6600.LG_MF_AUTHERR)
            {
                throw new Exception(Strings.ContraseñaInvalida);
            }
            if (ret == CV6600Library.VELDETO6600.LG_CRD_ERR)
            {
                throw new Exception(Strings.ComunicacionPerdida);
            }
            if (ret != 0)
            {
                throw new Exception(Strings.ErrorDesconocido);
            }
            return data;
        }

        #endregion

        #region Write

        public void WriteSector(VELDETO6600CardInfo info, byte sector, byte[] key, byte[] data)
        {
            WriteMifare(info, sector, key, data);
        }

        public void WriteBlock(VELDETO6600CardInfo info, byte sector, byte block, byte[] key, byte[] data)
        {
            WriteMifare(info, sector, block, key, data);
        }

        /// <summary>
        /// Null data is a no-op. Otherwise it stores the key and writes, and the first failing
        /// MF_HLWrite code is turned into an exception.
        /// </summary>
        private void WriteMifare(VELDETO6600CardInfo info, byte sector, byte[] key, byte[] data)
        {
            if (data == null)
            {
                return;
            }

            SetReaderKey(sector, key);
            int ret;
            byte[] serial = new byte[16];

            if (sector != 0)
            {
                // Accepts 48 bytes (three blocks) or 240. A sector below 32 takes three blocks from
                // sector * 4; a large sector of a 4K card (32 and above, 16 blocks from block
                // 128 + (sector - 32) * 16) takes every block the data holds.
                if (data.Length != 48 && data.Length != 240)
                {
                    throw new Exception(Strings.Longitud48);
                }
                ret = CV6600Library.VELDETO6600.MF_HLWrite(0, 0, (byte)CardInfo.FirstBlock(sector), (byte)(sector < 32 ? 3 : data.Length / 16), serial, data);
            }
            else
            {
                if (data.Length < 32)
                {
                    throw new Exception(Strings.Longitud32);
                }
                // Sector 0 takes two writes that start at block 1. The second runs only if the
                // first returns 0.
                ret = CV6600Library.VELDETO6600.MF_HLWrite(0, 0, 1, 1, serial, data);
                if (ret == 0)
                {
                    ret = CV6600Library.VELDETO6600.MF_HLWrite(0, 0, 1, 2, serial, data);
                }
            }
            if (ret == CV6600Library.VELDETO6600.LG_NOTAG_ERR)
            {
                throw new Exception(Strings.TarjetaNoEncontrada);
            }
            if (ret == CV6600Library.VELDETO6600.LG_MF_AUTHERR)
            {
                throw new Exception(Strings.ContraseñaInvalida);
            }
            if (ret == CV6600Library.VELDETO6600.LG_CRD_ERR)
            {
                throw new Exception(Strings.ComunicacionPerdida);
            }
            if (ret != 0)
            {
                throw new Exception(Strings.ErrorDesconocido);
            }
        }

        /// <summary>
        /// Needs exactly 16 bytes, written to one block at sector * 4 + block. Example: sector 3,
        /// block 1 gives block 13. No 4K large-sector mapping is applied.
        /// </summary>
        private void WriteMifare(VELDETO6600CardInfo info, byte sector, byte block, byte[] key, byte[] data)
        {
            if (data.Length != 16)
            {
                throw new Exception(Strings.Longitud16);
            }

            SetReaderKey(sector, key);
            int ret;
            byte[] serial = new byte[16];
            byte adr = (byte)(sector * 4 + block);
            ret = CV6600Library.VELDETO6600.MF_HLWrite(0, 0, adr, 1, serial, data);
            if (ret == CV6600Library.VELDETO6600.LG_NOTAG_ERR)
            {
                throw new Exception(Strings.TarjetaNoEncontrada);
            }
            if (ret == CV6600Library.VELDETO6600.LG_MF_AUTHERR)
            {
                throw new Exception(Strings.ContraseñaInvalida);
            }
            if (ret == CV6600Library.VELDETO6600.LG_CRD_ERR)
            {
                throw new Exception(Strings.ComunicacionPerdida);
            }
            if (ret != 0)
            {
                throw new Exception(Strings.ErrorDesconocido);
            }
        }
        #endregion

    }
}
