/*
 * Drives a SpringProx contactless reader through the SPROX API. Open opens the reader and turns
 * the RF field on, and Close reverses both. ReadInfo runs a Find over every technology and fills a
 * SpringCardInfo with the UID, card type and identifier field. For ISO 14443 A or B cards it then
 * selects the card again to record ATQ, SAK, ATS and, for A cards, a MIFARE subtype. The read,
 * write and deselect methods branch on that MIFAREType and MIFARESubType, so they expect a
 * SpringCardInfo from ReadInfo. In them, SPROX return code -1 becomes a no-card exception, -4 a
 * wrong-key exception and any other non-zero value an unknown-error exception, each with a
 * localized message.
 */
using System;
using System.Windows;
using SpringProxAPI;
using CardLibrary.Cards;
using CardLibrary.Localization;

namespace CardLibrary.Readers
{
    public class SpringCardReader : ICardReader
    {
        public SpringCardReader()
        {

        }

        #region Implementation of ICardReader

        /// <summary>
        /// The RF field is switched on whatever ReaderOpen returned; only ReaderOpen's result
        /// decides success, which is 0.
        /// </summary>
        public bool Open()
        {
            short ret = SPROX.ReaderOpen("");
            SPROX.ControlRF(1);
            return (ret == 0);
        }

        /// <summary>
        /// The RF field is switched off before the reader is closed.
        /// </summary>
        public void Close()
        {
            SPROX.ControlRF(0);
            SPROX.ReaderClose();
        }

        public CardInfo ReadInfo()
        {
            return FindCard();
        }

        /// <summary>
        /// This reader ignores the name and always returns null; only the parameterless overload
        /// looks for a card.
        /// </summary>
        public CardInfo ReadInfo(string reader)
        {
            return null;
        }

        #endregion

        #region Read

        /// <summary>
        /// Returns null when FindCard left the type as NoAplicable (neither 14443 A nor B) and for
        /// subtypes other than MIFARE 1K, 4K and DESFire. DESFire throws NotImplementedException.
        /// </summary>
        public byte[] ReadSector(SpringCardInfo info, byte sector, byte[] key)
        {
            if (info.MIFAREType == SpringCardInfo.SpringCardMIFAREType.NoAplicable)
            {
                return null;
            }

            if (info.MIFARESubType == SpringCardInfo.SpringCardMIFARESubtype.MIFARE_1K || info.MIFARESubType == SpringCardInfo.SpringCardMIFARESubtype.MIFARE_4K)
            {
                return ReadMifare(info, sector, key);
            }
            else if (info.MIFARESubType == SpringCardInfo.SpringCardMIFARESubtype.DESFIRE)
            {
                throw new NotImplementedException();
            }

            return null;
        }

        /// <summary>
        /// Branches the same way as ReadSector, but the MIFARE path returns every block of the
        /// sector, including the trailer and block 0.
        /// </summary>
        public byte[] ReadSectorComplete(SpringCardInfo info, byte sector, byte[] key)
        {
            if (info.MIFAREType == SpringCardInfo.SpringCardMIFAREType.NoAplicable)
            {
                return null;
            }

            if (info.MIFARESubType == SpringCardInfo.SpringCardMIFARESubtype.MIFARE_1K || info.MIFARESubType == SpringCardInfo.SpringCardMIFARESubtype.MIFARE_4K)
            {
                return ReadMifareComplete(info, sector, key);
            }
            else if (info.MIFARESubType == SpringCardInfo.SpringCardMIFARESubtype.DESFIRE)
            {
                throw new NotImplementedException();
            }

            return null;
        }

        /// <summary>
        /// Reads the data blocks of a sector in one MifStReadSector call with the given key.
        /// Example: sector 5 gives 48 bytes and sector 33 of a 4K card gives 240, while sector 0 is
        /// cut to 32 bytes below.
        /// </summary>
        private byte[] ReadMifare(SpringCardInfo info, byte sector, byte[] key)
        {
            short ret;
            // A sector below 32 holds three data blocks (48 bytes); a large sector of a 4K card
            // (32 and above) holds fifteen (240 bytes).
            byte[] data = new byte[sector < 32 ? 48 : 240];

            // MifStReadSector fills data in place, and its short return code is the only status
            // checked.
            ret = SPROX.MifStReadSector(null, sector, data, key);
            // The three error branches throw at once, so no partly read data is ever returned.
            if (ret == -1)
            {
                throw new Exception(Strings.TarjetaNoEncontrada);
            }
            else if (ret == -4)
            {
                throw new Exception(Strings.ContraseñaInvalida);
            }
            else if (ret != 0)
            {
                throw new Exception(Strings.ErrorDesconocido);
            }

            // Like the VELDETO6600 reader, sector 0 skips manufacturer block 0 and returns blocks 1
            // and 2 as 32 bytes.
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
        /// Builds the sector from single-block reads. Example: sector 2 gives FirstBlock 8, so
        /// blocks 8 to 11 fill 64 bytes. A large sector of a 4K card gives 256 bytes.
        /// </summary>
        private byte[] ReadMifareComplete(SpringCardInfo info, byte sector, byte[] key)
        {
            short ret;
            // One 16-byte buffer is reused for every block. Each block is copied out before the
            // next read overwrites it.
            byte[] aux = new byte[16];
            // A sector below 32 has four blocks from sector * 4; a large sector of a 4K card (32
            // and above) has sixteen from 128 + (sector - 32) * 16.
            byte[] data = new byte[sector < 32 ? 64 : 256];
            byte block;
            // Reads the blocks one by one, including the trailer; the first failing block aborts
            // the whole read with its error.
            for (int i = 0; i < data.Length / 16; i++)
            {
                // The absolute block number is the sector's first block plus the index. For sector
                // 2 and i = 3 that is block 11, the trailer.
                block = (byte)(CardInfo.FirstBlock(sector) + i);
                ret = SPROX.MifStReadBlock(null, block, aux, key);
                if (ret == -1)
                {
                    throw new Exception(Strings.TarjetaNoEncontrada);
                }
                else if (ret == -4)
                {
                    throw new Exception(Strings.ContraseñaInvalida);
                }
                else if (ret != 0)
                {
                    throw new Exception(Strings.ErrorDesconocido);
                }

                // The four cases and the default all copy to offset i * 16, so block i always
                // lands at data[i * 16] to data[i * 16 + 15].
                switch (i)
                {
                    case 0:
                        Array.Copy(aux, 0, data, 0, 16);
                        break;
                    case 1:
                        Array.Copy(aux, 0, data, 16, 16);
                        break;
                    case 2:
                        Array.Copy(aux, 0, data, 32, 16);
                        break;
                    case 3:
                        Array.Copy(aux, 0, data, 48, 16);
                        break;
                    default:
                        Array.Copy(aux, 0, data, i * 16, 16);
                        break;
                }
            }

            return data;
        }
        #endregion

        #region Write

        /// <summary>
        /// Does nothing for NoAplicable cards or subtypes other than 1K, 4K and DESFire. 1K and 4K
        /// go to the sector writer, and DESFire throws NotImplementedException.
        /// </summary>
        public void WriteSector(SpringCardInfo info, byte sector, byte[] key, byte[] data)
        {
            if (info.MIFAREType == SpringCardInfo.SpringCardMIFAREType.NoAplicable)
            {
                return;
            }

            if (info.MIFARESubType == SpringCardInfo.SpringCardMIFARESubtype.MIFARE_1K || info.MIFARESubType == SpringCardInfo.SpringCardMIFARESubtype.MIFARE_4K)
            {
                WriteMifare(info, sector, key, data);
            }
            if (info.MIFARESubType == SpringCardInfo.SpringCardMIFARESubtype.DESFIRE)
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Writes one block, using the same branching as WriteSector. The address arithmetic is
        /// left to the block overload of WriteMifare.
        /// </summary>
        public void WriteBlock(SpringCardInfo info, byte sector, byte block, byte[] key, byte[] data)
        {
            if (info.MIFAREType == SpringCardInfo.SpringCardMIFAREType.NoAplicable)
            {
                return;
            }

            if (info.MIFARESubType == SpringCardInfo.SpringCardMIFARESubtype.MIFARE_1K || info.MIFARESubType == SpringCardInfo.SpringCardMIFARESubtype.MIFARE_4K)
            {
                WriteMifare(info, sector, block, key, data);
            }
            if (info.MIFARESubType == SpringCardInfo.SpringCardMIFARESubtype.DESFIRE)
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Null data is a no-op. A non-zero sector takes a single MifStWriteSector call. Sector 0
        /// writes only blocks 1 and 2 from the first 32 bytes, so block 0 is never written.
        /// </summary>
        private void WriteMifare(SpringCardInfo info, byte sector, byte[] key, byte[] data)
        {
            if (data == null)
            {
                return;
            }

            short ret;
            if (sector != 0)
            {
                // Only the two lengths 48 and 240 pass; any other length throws before anything is
                // sent to the card.
                if (data.Length != 48 && data.Length != 240)
                {
                    throw new Exception(Strings.Longitud48);
                }
                ret = SPROX.MifStWriteSector(null, sector, data, key);
            }
            else
            {
                if (data.Length < 32)
                {
                    throw new Exception(Strings.Longitud32);
                }
                // The first 16 bytes go to block 1 and the next 16 to block 2. Bytes after the
                // first 32 are ignored.
                byte[] data1 = new byte[16];
                byte[] data2 = new byte[16];
                Array.Copy(data, 0, data1, 0, 16);
                Array.Copy(data, 16, data2, 0, 16);
                ret = SPROX.MifStWriteBlock(null, 1, data1, key);
                // Block 2 is written only if block 1 succeeded. A failure on block 2 therefore
                // leaves block 1 already changed, and the later checks report block 2's code.
                if (ret == 0)
                {
                    ret = SPROX.MifStWriteBlock(null, 2, data2, key);
                }
            }
            if (ret == -1)
            {
                throw new Exception(Strings.TarjetaNoEncontrada);
            }
            else if (ret == -4)
            {
                throw new Exception(Strings.ContraseñaInvalida);
            }
            else if (ret != 0)
            {
                throw new Exception(Strings.ErrorDesconocido);
            }
        }

        /// <summary>
        /// Needs exactly 16 bytes, and only the 1K subtype is handled. Its absolute address is
        /// sector * 4 + block, so sector 3, block 2 gives block 14. The 4K subtype throws
        /// NotImplementedException.
        /// </summary>
        private void WriteMifare(SpringCardInfo info, byte sector, byte block, byte[] key, byte[] data)
        {
            if (data.Length != 16)
            {
                throw new Exception(Strings.Longitud16);
            }

            byte adr = 0;
            if (info.MIFARESubType == SpringCardInfo.SpringCardMIFARESubtype.MIFARE_1K)
            {
                adr = (byte)(sector * 4 + block);
            }
            else
            {
                throw new NotImplementedException();
            }
            short ret = SPROX.MifStWriteBlock(null, adr, data, key);
            if (ret == -1)
            {
                throw new Exception(Strings.TarjetaNoEncontrada);
            }
            else if (ret == -4)
            {
                throw new Exception(Strings.ContraseñaInvalida);
            }
            else if (ret != 0)
            {
                throw new Exception(Strings.ErrorDesconocido);
            }
        }

        /// <summary>
        /// Halts the selected card. Type A uses A_Halt, and type B passes the ATQ that Lookup14443B
        /// stored. NoAplicable cards are left as they are.
        /// </summary>
        public void Deselect(SpringCardInfo info)
        {
            if (info.MIFAREType == SpringCardInfo.SpringCardMIFAREType.NoAplicable)
            {
                return;
            }

            if (info.MIFAREType == SpringCardInfo.SpringCardMIFAREType.A)
            {
                SPROX.A_Halt();
            }
            else if (info.MIFAREType == SpringCardInfo.SpringCardMIFAREType.B)
            {
                SPROX.B_Halt(info.ATQ);
            }
            else if (info.MIFARESubType == SpringCardInfo.SpringCardMIFARESubtype.DESFIRE)
            {
                throw new NotImplementedException();
            }
        }

        #endregion

        #region Find

        /// <summary>
        /// Returns null when Find fails, for example when no card is in the field. Otherwise it
        /// returns a filled SpringCardInfo, after the A or B lookup, which can throw.
        /// </summary>
        private SpringCardInfo FindCard()
        {
            SpringCardInfo sInfo = new SpringCardInfo();
            short ret;

            ushort techType = 0;
            // A mask with every bit set lets Find accept any technology. techType then reports the
            // one it found.
            UInt16 techMask = 0xFFFF;
            byte[] serialNo = new byte[12];
            // Passed by ref so that Find can update it with the length of the serial number it
            // wrote.
            byte serialNoLen = 12;
            ret = SPROX.Find(techMask, ref techType, serialNo, ref serialNoLen);

            if (ret == 0)
            {
                // Makes the buzzer beep
                SPROX.ControlBuzzer(100);
                // UID 
                sInfo.ID = serialNo;
                // ID holds the whole 12-byte buffer, and IDLen marks how many of its bytes are
                // valid.
                sInfo.IDLen = serialNoLen;

                // Stays NoAplicable unless techType is 1 or 2. The read, write and deselect
                // methods then reject the card, and an unlisted techType also leaves CardType and
                // UIField unset.
                sInfo.MIFAREType = SpringCardInfo.SpringCardMIFAREType.NoAplicable;
                // Each case maps one techType bit to a card type and to the kind of identifier
                // (UID, PUPI or SNR) that the UI shows.
                switch (techType)
                {
                    case 1:
                        sInfo.CardType = SpringCardInfo.TYPE_ISO_IEC_14443_A;
                        sInfo.UIField = SpringCardInfo.ID_UID;
                        sInfo.MIFAREType = SpringCardInfo.SpringCardMIFAREType.A;
                        break;
                    case 2:
                        sInfo.CardType = SpringCardInfo.TYPE_ISO_IEC_14443_B;
                        sInfo.UIField = SpringCardInfo.ID_PUPI;
                        sInfo.MIFAREType = SpringCardInfo.SpringCardMIFAREType.B;
                        break;
                    case 128:
                        sInfo.CardType = SpringCardInfo.TYPE_CALYPSO_INNOVATRON;
                        sInfo.UIField = SpringCardInfo.ID_SNR;
                        break;
                    case 4:
                        sInfo.CardType = SpringCardInfo.TYPE_ISO_IEC_15693;
                        sInfo.UIField = SpringCardInfo.ID_UID;
                        break;
                    case 8:
                        sInfo.CardType = SpringCardInfo.TYPE_NXP_ICODE_1;
                        sInfo.UIField = SpringCardInfo.ID_SNR;
                        break;
                    case 64:
                        sInfo.CardType = SpringCardInfo.TYPE_ASK_CTS256B_CTS512B;
                        sInfo.UIField = SpringCardInfo.ID_SNR;
                        break;
                    case 32:
                        sInfo.CardType = SpringCardInfo.TYPE_ST_MICROELECTRONICS;
                        sInfo.UIField = SpringCardInfo.ID_UID;
                        break;
                    case 16:
                        sInfo.CardType = SpringCardInfo.TYPE_INSIDE_CONTACTLESS;
                        sInfo.UIField = SpringCardInfo.ID_SNR;
                        break;
                }

                // Only ISO 14443 A and B cards get a second selection, which adds protocol details
                // and, for A, the MIFARE subtype.
                if (sInfo.MIFAREType == SpringCardInfo.SpringCardMIFAREType.A)
                {
                    Lookup14443A(sInfo);
                }
                else if (sInfo.MIFAREType == SpringCardInfo.SpringCardMIFAREType.B)
                {
                    Lookup14443B(sInfo);
                }
            }
            else // Card timeout or any other error
            {
                // No card info is given when Find fails.
                return null;
            }

            return sInfo;
        }

        /// <summary>
        /// Selects the A card again to get ATQ, UID and SAK, then asks for an ATS. If the ATS
        /// arrives the card is T=CL and is checked for DESFire. Otherwise ATQ picks 1K, 4K or
        /// Ultralight. Any other ATQ leaves the subtype unset. A select failure other than -1 is
        /// ignored, and the card keeps what FindCard set.
        /// </summary>
        private void Lookup14443A(SpringCardInfo info)
        {
            short ret;

            byte divisor = 0;
            byte[] atq = new byte[2];
            byte[] uid = new byte[12];
            byte[] sak = new byte[1];

            byte[] ats = new byte[32];
            // The lengths are passed by ref, starting at the buffer sizes. The returned ATS length
            // is kept in ATSLen.
            byte uidLen = 12, atsLen = 32;
            ret = SPROX.A_SelectAny(atq, uid, ref uidLen, sak);
            if (ret == 0)
            {
                info.ATQ = atq;
                info.SAK = sak;
                ret = SPROX.TclA_GetAts(divisor, ats, ref atsLen);
                if (ret == 0)
                {
                    info.IsTCL = true;
                    info.ATS = ats;
                    info.ATSLen = atsLen;
                    
                    // The two ATQ bytes are compared one at a time. Example: atq = {0x44, 0x03}
                    // marks DESFire, and any other ATQ on a T=CL card leaves the subtype unset.
                    if (atq[1] == 0x03 && atq[0] == 0x44)
                    {
                        info.MIFARESubType = SpringCardInfo.SpringCardMIFARESubtype.DESFIRE;
                        return;
                    }
                }
                else
                {
                    info.IsTCL = false;

                    // Example: atq = {0x04, 0x00} gives 1K, {0x02, 0x00} gives 4K and {0x44, 0x00}
                    // gives Ultralight. They are checked in that order.
                    if (atq[1] == 0x00 && atq[0] == 0x04)
                    {
                        info.MIFARESubType = SpringCardInfo.SpringCardMIFARESubtype.MIFARE_1K;
                        return;
                    }
                    if (atq[1] == 0x00 && atq[0] == 0x02)
                    {
                        info.MIFARESubType = SpringCardInfo.SpringCardMIFARESubtype.MIFARE_4K;
                        return;
                    }
                    if (atq[1] == 0x00 && atq[0] == 0x44)
                    {
                        info.MIFARESubType = SpringCardInfo.SpringCardMIFARESubtype.MIFARE_ULTRALIGHT;
                        return;
                    }

                }
            }
            else if (ret == -1) // No card found
            {
                // Find has just seen a card, so -1 here is reported as lost communication rather
                // than as no card.
                throw new Exception(Strings.ComunicacionPerdida);
            }
        }

        /// <summary>
        /// Selects the B card with AFI 0 and keeps its 11-byte ATQ for Deselect's B_Halt. It then
        /// sends ATTRIB: on success the answer goes into ATS and IsTCL is set, but no ATS length is
        /// stored. A select failure other than -1 is ignored.
        /// </summary>
        private void Lookup14443B(SpringCardInfo info)
        {
            short ret;

            byte divisor = 0;
            byte afi = 0;
            byte[] atq = new byte[11];

            byte[] atr = new byte[32];
            byte atrLen = 32;

            ret = SPROX.B_SelectAny(afi, atq);
            if (ret == 0)
            {
                info.ATQ = atq;
                info.MIFAREType = SpringCardInfo.SpringCardMIFAREType.B;

                ret = SPROX.TclB_Attrib(atq, divisor, atr, ref atrLen);
                if (ret == 0)
                {
                    info.IsTCL = true;
                    info.ATS = atr;
                }
                else
                {
                    info.IsTCL = false;
                }

            }
            else if (ret == -1) // No card found
            {
                // As with type A, the card was found a moment earlier, so -1 is treated as a lost
                // connection.
                throw new Exception(Strings.ComunicacionPerdida);
            }
        }
        #endregion
    }
}
