using System;
using System.Collections.Generic;
using System.Linq;
using CardLibrary.Cards;
using CardLibrary.Localization;
using SpringCardPCSC;
using System.Runtime.CompilerServices;

namespace CardLibrary.Readers
{
    /// <summary>
    /// Wraps one PC/SC context and one SpringCard channel; the channel is only created by ReadInfo,
    /// so every block, key or write method needs ReadInfo to have run first or it fails on a null
    /// channel.
    /// </summary>
    public class SpringCardEspecificPCSCReader 
    {

        #region constants
        //scope
        private const Int32 SCARD_SCOPE_USER = 0; //Scope in user space
        private const Int32 SCARD_SCOPE_TERMINAL = 1; //Scope in terminal
        private const Int32 SCARD_SCOPE_SYSTEM = 2; //Scope in system

        // Max. length of the readers structure
        private const Int32 SCARD_AUTOALLOCATE = (-1);

        //Service providers
        private const Int32 SCARD_PROVIDER_PRIMARY = 1; //Primary Provider
        private const Int32 SCARD_PROVIDER_CSP = 2; //Crypto Service Provider

        //Protocol
        private const Int32 SCARD_PROTOCOL_UNDEFINED = 0;//There is no active protocol.
        private const Int32 SCARD_PROTOCOL_T0 = 1; //T=0 is the active protocol.
        private const Int32 SCARD_PROTOCOL_T1 = 2; //T=1 is the active protocol.
        private const Int32 SCARD_PROTOCOL_RAW = 65536;//Raw is the active protocol.

        // T0 and T1 together (only used as parameter to SCardConnect and SCardReconnect, not
        // returned by anySmartcardfunctions)
        private const Int32 SCARD_PROTOCOL_Tx = (SCARD_PROTOCOL_T0) | (SCARD_PROTOCOL_T1);

        private const Int32 SCARD_SHARE_EXCLUSIVE = 1; //Exclusive mode only

        //share mode
        private const Int32 SCARD_SHARE_SHARED = 2; //Shared mode only
        private const Int32 SCARD_SHARE_DIRECT = 3; //Raw mode only

        //disposition
        private const Int32 SCARD_LEAVE_CARD = 0;//Do nothing
        private const Int32 SCARD_RESET_CARD = 1; //Reset the card
        private const Int32 SCARD_UNPOWER_CARD = 2; //Power down the card
        private const Int32 SCARD_EJECT_CARD = 3; //Eject the card

        //Data structure
        private const Int32 MAXIMUM_ATTR_STRING_LENGTH = 32;//Attribute query parameter length

        private const Int32 MAXIMUM_SMARTCARD_READERS = 10; // Max. smartcard readers number

        //Reader state
        private const Int32 SCARD_UNKNOWN = 0; //State unknown
        private const Int32 SCARD_ABSENT = 1; //Card is absent
        private const Int32 SCARD_PRESENT = 2; //Card is present
        private const Int32 SCARD_SWALLOWED = 3;//Card not powered
        private const Int32 SCARD_POWERED = 4; //Card is powered.
        private const Int32 SCARD_NEGOTIABLE = 5;//Ready for PTS
        private const Int32 SCARD_SPECIFIC = 6;//PTS has been set.

        private const Int32 SCARD_POWER_DOWN = 0;//Do not answer-to-reset on the card
        private const Int32 SCARD_COLD_RESET = 1;//Cold reset card
        private const Int32 SCARD_WARM_RESET = 2;//Warm reset card

        public const int SCARD_PROTOCOL_SYNC = 16;
        #endregion

        private IntPtr lngNull = new IntPtr();
        private IntPtr hContext = new IntPtr();

        private IntPtr CardHandle = new IntPtr();


        private SCardChannel scard;
        //Smartcard result

        private String result;

        private uint uIntResult;

        private uint CurrentProtocol;

        // Mifare card SN
        private byte[] Mifare_SN = new byte[10];
        //Mifare Card section and card blocks length

        private uint Mifare_Len;


        //KeyType
        private byte KeyTypeA = 0x60;
        private byte KeyTypeB = 0x61;

        //Receive buffer

        private byte[] baRBufBlock = new byte[16];

        /// <summary>
        /// 
        /// </summary>
        public Boolean Open()
        {
            // Establishes the PC/SC context in user scope; on any status other than success it
            // throws with the PC/SC error text instead of returning false.
            uIntResult = SCARD.EstablishContext(SCARD_SCOPE_USER, lngNull, lngNull, ref hContext);

            if (uIntResult != ERRORS.SCARD_S_SUCCESS)
            {
                throw (new Exception("PC/SC ERROR: " + ERRORS.returnErrorStr(uIntResult)));
            }
            return true;
        }

        /// <summary>
        /// 
        /// </summary>
        public void Close()
        {
            // The card is disconnected only when a card handle was taken; the context from Open is
            // released in any case.
            if (this.CardHandle != IntPtr.Zero)
            {
                // Disconnects and powers the card down before the context is released, so the
                // channel never outlives its context.
                scard.DisconnectUnpower();
            }

            uIntResult = SCARD.ReleaseContext(hContext);
            if (uIntResult != ERRORS.SCARD_S_SUCCESS)
            {
                throw (new Exception("PC/SC ERROR: " + ERRORS.returnErrorStr(uIntResult)));
            }
            return;
        }



        /// <summary>
        /// 
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        public CardLibrary.CardInfo ReadInfo(string reader)
        {
            return this.FindCard(reader);
        }


        /// <summary>
        /// Disconnects the previous channel, connects in shared mode with T=0 or T=1 and sends the
        /// get-data APDU FF CA 00 00 00 to read the card serial number; returns null when the
        /// channel did not connect.
        /// </summary>
        private SpringCardspecificPCSCInfo FindCard(string reader)
        {
            if (scard != null && scard.Connected)
                scard.DisconnectUnpower();
            scard = new SCardChannel(reader);
            scard.ProtocolAsString = "T=0|T=1";
            scard.ShareModeAsString = "SHARED";
            scard.Connect();
            // The handle is stored before the Connected check, and Close relies on it being
            // non-zero to know it must disconnect.
            CardHandle = scard._hCard;
            if (scard.Connected)
            {
                //APDU command: FF CA 00 00 00
                CAPDU capdu = new CAPDU(0xff, 0xca, 0x00, 0x00, 0);
                RAPDU rapdu = scard.Transmit(capdu);
                SpringCardspecificPCSCInfo info = new SpringCardspecificPCSCInfo();
                // ID gets all response bytes while IDLen gets only the data length, so consumers
                // should print IDLen bytes, as IDString does.
                info.ID = rapdu.Bytes;
                info.IDLen = (byte)rapdu.data.Size;
                return info;
            }
            return null;
        }

        /// <summary>
        /// Read a sector from an en inserted .Net MemoryTag.
        /// </summary>
        /// <param name="sector">Sector number to be read</param>
        /// <param name="key">Password or key used for Authentification</param>
        /// <returns>Read data</returns>
        public byte[] ReadSector(SpringCardspecificPCSCInfo info,byte sector, byte[] key)
        {
            // Three 16-byte data blocks make 48 bytes; the fourth block of each sector is left out
            // of this read.
            byte[] data = new byte[48];
            /************************************************
             * read Windows smartcards
             * Check if the Smartcard exsited
             * 
            ************************************************/
            if (scard.Connected)
            {
              // Sector 0 skips block 0, so it returns only 32 bytes (blocks 1 and 2) while every
              // other sector returns 48.
              if (sector != 0)
                {
                    //Read the sector blocks
                    for (int j = 0; j < 3; j++)
                    {
                        // Block number is sector * 4 + j; for example sector 5, j = 2 reads block
                        // 22. Past sector 63 the byte cast wraps.
                        result = MifareClassicRead((byte)((sector * 4) + j), key, ref baRBufBlock);

                        if (result != "Success")
                        {
                            throw new Exception("MifareClassicRead ERROR: " + result);
                        }
                        switch (j)
                        {
                            case 0:
                                Array.Copy(baRBufBlock, 0, data, 0, 16);
                                break;
                            case 1:
                                Array.Copy(baRBufBlock, 0, data, 16, 16);
                                break;
                            case 2:
                                Array.Copy(baRBufBlock, 0, data, 32, 16);
                                break;
                        }

                    }
                    return data;
                }
                else
                {
                    byte[] bTemp = new byte[32];

                    for (int j = 1; j < 3; j++)
                    {
                        result = MifareClassicRead((byte)((sector * 4) + j), key, ref baRBufBlock);
                        if (result != "Success")
                        {
                            throw new Exception("MifareClassicRead ERROR: " + result);
                        }
                        switch (j)
                        {
                            case 1:
                                Array.Copy(baRBufBlock, 0, bTemp, 0, 16);
                                break;
                            case 2:
                                Array.Copy(baRBufBlock, 0, bTemp, 16, 16);
                                break;
                        }
                    }
                    return bTemp;
                }
            }
            // When no card is connected the caller gets 48 zero bytes, not an exception.
            return data;
        }
        /// <summary>
		///       This function loads a selected sector of tag AuthKeys sector number, you can write all 0xFF of the default settings only need to load once.
		/// </summary>
		/// <param name="key">Key to be loaded</param>
		public string LoadKeys(Byte[] key)
        {
            // The key is sent as space-separated hex pairs; a 6-byte key becomes "FF FF FF FF FF
            // FF ", matching the fixed length 06 in the APDU.
            String result = "";
            for (int i = 0; i < key.Length; i++)
            {
                result += key[i].ToString("X2") + " ";
            }
            CAPDU CapduCommand = new CAPDU("FF 82 00 03 06 " + result);


            RAPDU RapduResponse = scard.Transmit(CapduCommand);
            if (RapduResponse.SWString == "Success")
            {
                return "Success";
            }
            else
            {
                // Loading into slot 03 is tried first with P1 00, then again with P1 20; the first
                // success wins, otherwise the second status text is returned.
                CapduCommand = new CAPDU("FF 82 20 03 06 " + result);
                RapduResponse = scard.Transmit(CapduCommand);
                if (RapduResponse.SWString == "Success")
                {
                    return "Success";
                }
            }

            return RapduResponse.SWString;
        }

        /// <summary>
        /// Authenticates the block with key type A (0x60) from key slot 03, then
        /// falls back to slot 00; throws if both fail.
        /// </summary>
        public string GeneralAuthenticate(byte block)
        {
            if (scard.Connected)//已插入Smartcard PC/SC卡
            {
                string BlockHex = block.ToString("X2");

                CAPDU command = new CAPDU("FF 86 00 00 05 01 00 " + BlockHex + " 60 03");


                RAPDU response = scard.Transmit(command);
                if (response.SWString == "Success")
                {
                    return "Success";
                }
                else
                {
                    command = new CAPDU("FF 86 00 00 05 01 00 " + BlockHex + " 60 00");

                    response = scard.Transmit(command);
                    if (response.SWString == "Success")
                    {
                        return "Success";
                    }
                    throw new Exception(response.SWString);
                }


            }
            // This text is returned when no card is connected, so callers that compare against
            // "Success" treat it as a failure.
            return "The user-specified timeout value has expired.";
        }

        /// <summary>
        /// Write a block of an inserted .NetMemoryTag.
        /// </summary>
        /// <param name="block">Block to be written</param>
        /// <param name="dataLength">Write date length</param>
        /// <param name="data">Write date</param>
        /// <returns></returns>
        public string UpdateBinary(Byte block, Byte dataLength, Byte[] data)
        {
            // The same byte is used for both P1 and P2 first; on failure P1 is retried as 00 with
            // P2 holding the block number.
            string BlockHex = block.ToString("X2");
            string Len = dataLength.ToString("X2");

            string Result = "";
            for (int i = 0; i < data.Length; i++)
            {
                Result += data[i].ToString("X2") + " ";
            }
            CAPDU CapduCommand = new CAPDU("FF D6 " + BlockHex + " " + BlockHex + " " + Len + " " + Result);


            RAPDU RapduResponse = scard.Transmit(CapduCommand);
            if (RapduResponse.SWString == "Success")
            {
                return "Success";
            }
            else
            {
                CapduCommand = new CAPDU("FF D6 00 " + BlockHex + " " + Len + " " + Result);
                RapduResponse = scard.Transmit(CapduCommand);
                if (RapduResponse.SWString == "Success")
                {
                    return "Success";
                }
            }

            return RapduResponse.SWString;
        }

        /// <summary>
        /// Function reads blocks data from Mifare card 
        /// </summary>
        /// <param name="info">Card information</param>
        /// <param name="sector">Sector number</param>
        /// <param name="key">Secret key</param>
        /// <returns>The block data buffer received</returns>
        public byte[] ReadSectorComplete(SpringCardspecificPCSCInfo info, byte sector, byte[] key)
        {
            return this.ReadMifareComplete(info, sector, key);
        }

        /// <summary>
        /// Reads all four blocks of the sector, including block 3, into 64 bytes; each read fails
        /// fast with an exception on a non-success status.
        /// </summary>
        private byte[] ReadMifareComplete(SpringCardspecificPCSCInfo info, byte sector, byte[] key)
        {

            // Each successful read replaces this buffer with the response bytes anyway.
            baRBufBlock = new byte[16];
            byte[] data = new byte[64];
            string result = "";
            if (scard.Connected)//已插入Smartcard PC/SC卡
            {

                for (int j = 0; j < 4; j++)
                {
                    // Block = sector * 4 + j, so sector 2 covers blocks 8 to 11.
                    byte block = (byte)((sector * 4) + j);
                    result = this.MifareClassicRead(block, key, ref baRBufBlock);
                    if (result != "Success")
                    {
                        throw new Exception("MifareClassicRead ERROR: " + result);
                    }
                    switch (j)
                    {
                        case 0:
                            Array.Copy(baRBufBlock, 0, data, 0, 16);
                            break;
                        case 1:
                            Array.Copy(baRBufBlock, 0, data, 16, 16);
                            break;
                        case 2:
                            Array.Copy(baRBufBlock, 0, data, 32, 16);
                            break;
                        case 3:
                            Array.Copy(baRBufBlock, 0, data, 48, 16);
                            break;
                    }

                }
            }
            // Returns 64 zero bytes when no card is connected.
            return data;
        }
        /// <summary>
        /// Writes 16 bytes of data to one block of a sector.
        /// </summary>
        /// <param name="sector"></param>
        /// <param name="block"></param>
        /// <param name="key"></param>
        /// <param name="data"></param>
        private void WriteMifare(SpringCardspecificPCSCInfo info, byte sector, byte block, byte[] key, byte[] data)
        {
            // Exactly one 16-byte block is written; the length check comes before the connection
            // check, so it throws even with no card.
            if (data.Length != 16)
            {
                throw new Exception(Strings.Longitud16);
            }
            // Block is relative to the sector: sector 3, block 1 writes absolute block 13.
            byte bNumber = (byte)(sector * 4 + block);
            if (scard.Connected)//已插入Smartcard PC/SC卡
            {
                result = this.MifareClassicWrite(bNumber, key, (Byte)data.Length, data);
                if (result != "Success")
                {
                    throw new Exception("MifareClassicWrite ERROR: " + result);
                }
            }
	
        }
        /// <summary>
        /// Writes data to a block of a sector.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="sector"></param>
        /// <param name="block"></param>
        /// <param name="key"></param>
        /// <param name="data"></param>
        public void WriteBlock(SpringCardspecificPCSCInfo info, byte sector, byte block, byte[] key, byte[] data)
        {
            this.WriteMifare(info, sector, block, key, data);
        }
        /// <summary>
        /// Writes data to the data blocks of a sector.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="sector"></param>
        /// <param name="key"></param>
        /// <param name="data"></param>
        public void WriteSector(SpringCardspecificPCSCInfo info, byte sector, byte[] key, byte[] data)
        {
            this.WriteMifare(info, sector, key, data);
        }

        /// <summary>
        /// Writes data to the data blocks of a sector, checking the result of each block.
        /// </summary>
        /// <param name="sector"></param>
        /// <param name="key"></param>
        /// <param name="data"></param>
        private void WriteMifare(SpringCardspecificPCSCInfo info, byte sector, byte[] key, byte[] data)
        {
            // One block-sized buffer reused for each of the block writes.
            byte[] baWBufBlock = new byte[16];
            // Null data is ignored without writing or throwing.
            if (data == null)
            {
                return;
            }
            //security key section
            if (scard.Connected)//已插入Smartcard PC/SC卡
            {
                //扇区
                if (sector != 0)
                {
                    // A sector below 32 takes the first 48 bytes, into blocks 0 to 2. A 240-byte
                    // array fills the 15 data blocks of a large sector of a 4K card (32 and above,
                    // 16 blocks from block 128 + (sector - 32) * 16).
                    if (data.Length != 48 && data.Length != 240)
                    {
                        throw new Exception(Strings.Longitud48);
                    }
                    int firstBlock = CardInfo.FirstBlock(sector);

                    // Blocks are written in order and the loop stops at the first failure, so
                    // earlier blocks of the sector may already be changed.
                    for (int j = 0; j < (sector < 32 ? 3 : data.Length / 16); j++)
                    {
                        switch (j)
                        {
                            case 0:
                                Array.Copy(data, 0, baWBufBlock, 0, 16);
                                result = MifareClassicWrite((byte)(firstBlock + j), key, (byte)baWBufBlock.Length, baWBufBlock);
                                break;
                            case 1:
                                Array.Copy(data, 16, baWBufBlock, 0, 16);
                                result = MifareClassicWrite((byte)(firstBlock + j), key, (byte)baWBufBlock.Length, baWBufBlock);
                                break;
                            case 2:
                                Array.Copy(data, 32, baWBufBlock, 0, 16);
                                result = MifareClassicWrite((byte)(firstBlock + j), key, (byte)baWBufBlock.Length, baWBufBlock);
                                break;
                            default:
                                Array.Copy(data, j * 16, baWBufBlock, 0, 16);
                                result = MifareClassicWrite((byte)(firstBlock + j), key, (byte)baWBufBlock.Length, baWBufBlock);
                                break;
                        }
                        if (result != "Success")
                        {
                            throw new Exception("MifareClassicWrite ERROR: " + result);
                        }

                    }
                }
                else
                {
                    // Sector 0 writes only blocks 1 and 2 from the first 32 bytes; longer data is
                    // accepted and the rest is ignored. Block 0 is never written.
                    if (data.Length < 32)
                    {
                        throw new Exception(Strings.Longitud32);
                    }

                    byte[] baWBufBlock1 = new byte[16];
                    byte[] baWBufBlock2 = new byte[16];

                    Array.Copy(data, 0, baWBufBlock1, 0, 16);
                    Array.Copy(data, 16, baWBufBlock2, 0, 16);

                    // Block 2 is attempted only after block 1 succeeds.
                    result = MifareClassicWrite((byte)((sector * 4) + 1), key, (byte)baWBufBlock1.Length, baWBufBlock1);
                    if (result == "Success")
                    {
                        result = MifareClassicWrite((byte)((sector * 4) + 2), key, (byte)baWBufBlock2.Length, baWBufBlock2);
                        if (result != "Success")
                        {
                            throw new Exception("MifareClassicWrite ERROR: " + result);
                        }
                    }
                    else
                    {
                        throw new Exception("MifareClassicWrite ERROR: " + result);
                    }
                }
            }
        }
        /// <summary>
        /// Reads a block of data from Mifare card.
        /// </summary>
        /// <param name="block"></param>
        /// <param name="key"></param>
        /// <param name="baRBufBlock"></param>
        /// <returns></returns>
        public String MifareClassicRead(Byte block, Byte[] key, ref byte[] baRBufBlock)
        {
            string BlockHex = block.ToString("X2");
            string Result = "";
            for (int i = 0; i < key.Length; i++)
            {
                Result += key[i].ToString("X2") + " ";
            }
            // The absolute block number goes in P2, and the key
            // travels in the APDU data with length 06.
            CAPDU CapduCommand = new CAPDU("FF F3 00 " + BlockHex + " 06 " + Result);


            RAPDU RapduResponse = scard.Transmit(CapduCommand);
           
            if (RapduResponse.SWString == "Success")
            {
                // On success the ref buffer is replaced by the response bytes, so its length
                // follows the reader reply and is not fixed at 16.
                baRBufBlock = RapduResponse.Bytes;
                return "Success";
            }

            return RapduResponse.SWString;
        }
        /// <summary>
        /// Function writes data to block of Mifare card.
        /// </summary>
        /// <param name="block">Block address</param>
        /// <param name="data">The block data buffer to write</param>
        /// <returns></returns>
        public String MifareClassicWrite(Byte block, Byte[] key, Byte dataLength, Byte[] data)
        {
            string BlockHex = block.ToString("X2");
            string Result = "";
            int i;
            for (i = 0; i < data.Length; i++)
            {
                Result += data[i].ToString("X2") + " ";
            }
            for (i = 0; i < key.Length; i++)
            {
                Result += key[i].ToString("X2") + " ";
            }

            // Lc counts data plus the 6 key bytes; 16 data bytes give 22 (0x16). Convert.ToByte
            // throws if data exceeds 249 bytes.
            byte Lc_Num = Convert.ToByte(6 + data.Length);
            string Lc = Lc_Num.ToString("X2");

            // Data bytes come first and the key after them, in that order in the APDU body.
            CAPDU CapduCommand = new CAPDU("FF F4 00 " + BlockHex + " " + Lc + " " + Result);


            RAPDU RapduResponse = scard.Transmit(CapduCommand);
            if (RapduResponse.SWString == "Success")
            {
                return "Success";
            }

            return RapduResponse.SWString;
        }
        /// <summary>
        /// Gets list of PC/SC readers.
        /// </summary>
        /// <returns></returns>
        public List<String> GetPCSCReaders()
        {
            List<String> ltReaders = new List<string>();
            // Lists reader names as SCARD reports them, with no display-name mapping;
            // DeviceNameList.GetPCSCReaders adds that.
            for (int i = 0; i < SCARD.Readers.Length; i++)
            {
                ltReaders.Add(SCARD.Readers[i]);
            }
            return ltReaders;
        }


        /// <summary>
        /// funcion leer 
        /// </summary>
        /// <param name="block"></param>
        /// <param name="baRBufBlock"></param>
        /// <returns></returns>
        public string ReadBinary(Byte block, ref byte[] baRBufBlock)
        {
            string BlockHex = block.ToString("X2");

            // Le 00 asks for the full block; the retry sends P1 00 with the block number in P2,
            // and it throws if both fail.
            CAPDU command = new CAPDU("FF B0 " + BlockHex + " " + BlockHex + " 00");

            RAPDU response = scard.Transmit(command);
            if (response.SWString == "Success")
            {
                baRBufBlock = response.Bytes;
                return "Success";
            }
            else
            {
                command = new CAPDU("FF B0 00 " + BlockHex + " 00");
                response = scard.Transmit(command);
                if (response.SWString == "Success")
                {
                    baRBufBlock = response.Bytes;
                    return "Success";
                }
                throw new Exception(response.SWString);
            }
        }
    }
}
