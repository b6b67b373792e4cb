/*
 * Talks to a contactless card through any PC/SC reader using the SpringCardPCSC wrapper. Open
 * creates a user-scope context that Close releases. FindCard, reached through ReadInfo, connects a
 * shared channel to the named reader, stores it in scard and fetches the card identifier; every
 * later read and write sends APDUs on that channel. Each block operation sends LoadKeys, then
 * GeneralAuthenticate on a sector's first block, then ReadBinary or UpdateBinary for each block,
 * and each of these helpers tries a second form of its command before giving up. StartMonitor and
 * StopMonitor manage status-change notifications, which surface as the onSCardStatusChange event.
 */
using System;
using SpringCardPCSC;

using CardLibrary.Cards;

namespace CardLibrary.Readers
{
    /// <summary>
    /// ReadInfo has to run before any read or write method, because those methods use scard
    /// directly and it stays null until FindCard sets it.
    /// </summary>
    public class GenericPCSCardReader
    {
        #region Constants

        private const int SCARD_SCOPE_USER = 0x0000;  // Scope in user space

        private const int SCARD_SCOPE_TERMINAL = 0x0001;  // Scope in terminal

        private const int SCARD_SCOPE_SYSTEM = 0x0002;  // Scope in system

        private const int SCARD_AUTOALLOCATE = (-1);  //Buffer Autoallocate

        private const int SCARD_PROVIDER_PRIMARY = 1;  // Primary Provider ID

        private const int SCARD_PROVIDER_CSP = 2;  // Crypto Service Provider ID

        private const int SCARD_PROTOCOL_UNDEFINED = 0x00000000;  // protocol not set

        private const int SCARD_PROTOCOL_T0 = 0x00000001;         // T=0 is active protocol.

        private const int SCARD_PROTOCOL_T1 = 0x00000002;         // T=1 is active protocol.

        private const int SCARD_PROTOCOL_RAW = 0x00010000;        // Raw is active protocol.

        private const int SCARD_PROTOCOL_Tx = SCARD_PROTOCOL_T0 | SCARD_PROTOCOL_T1;  // T=0 or T=1 is the active protocol.

        private const int SCARD_SHARE_EXCLUSIVE = 0x00000001;  // Exclusive mode only

        private const int SCARD_SHARE_SHARED = 0x00000002;     // Shared mode only

        private const int SCARD_SHARE_DIRECT = 0x00000003;     // Raw mode only
        // Card disposition options.

        private const int SCARD_LEAVE_CARD = 0x0000;  // Don't do anything special
        
        private const int SCARD_RESET_CARD = 0x0001;  // Reset the card

        private const int SCARD_UNPOWER_CARD = 0x0002;// Power down the card
        
        private const int SCARD_EJECT_CARD = 0x0003;  // Eject the card

        private const int MAXIMUM_ATTR_STRING_LENGTH = 32;  // Maximum length of readers attribute values.

        private const int MAXIMUM_SMARTCARD_READERS = 10;// Maximum number of readers context handles.

        private const int SCARD_UNKNOWN = 0;

        private const int SCARD_ABSENT = 1;
        
        private const int SCARD_PRESENT = 2;

        private const int SCARD_SWALLOWED = 3;

        private const int SCARD_POWERED = 4;

        private const int SCARD_NEGOTIABLE = 5;

        private const int SCARD_SPECIFIC = 6;

        private const int SCARD_POWER_DOWN = 0;

        private const int SCARD_COLD_RESET = 1;

        private const int SCARD_WARM_RESET = 2;

        public const int SCARD_PROTOCOL_SYNC = 0x0010;

        #endregion

        #region Events

        /// <summary>
        /// Carries the raw reader state and card buffer from the monitor callback to
        /// onSCardStatusChange subscribers.
        /// </summary>
        public class ScardStatusChangedEventArgs : EventArgs
        {
            public uint readerState;
            public CardBuffer cardBuffer;

            public ScardStatusChangedEventArgs(uint rState, CardBuffer cb)
            {
                readerState = rState;
                cardBuffer = cb;
            }
        }

        #endregion

        /// <summary>
        /// Replaced on every FindCard call, and null until the first one.
        /// </summary>
        private SCardChannel scard;

        #region Members

        private IntPtr lngNull = IntPtr.Zero;
        /// <summary>
        /// Set by Open and released by Close.
        /// </summary>
        private IntPtr hContext = IntPtr.Zero;
        /// <summary>
        /// Copied from the channel in FindCard. Close disconnects the channel only when this handle
        /// is nonzero.
        /// </summary>
        private IntPtr CardHandle = IntPtr.Zero;
        private byte KeyTypeA = 0x60;
        private byte KeyTypeB = 0x61;
        private byte[] Mifare_SN = new byte[10];
        /// <summary>
        /// A shared block buffer: ReadBinary replaces it by reference with each response's bytes,
        /// so it holds the last block read.
        /// </summary>
        private byte[] baRBufBlock = new byte[16];
        /// <summary>
        /// These hold the last PC/SC status code and the last helper result. They are shared by all
        /// methods below rather than kept per call.
        /// </summary>
        private uint uIntResult;
        private string result;
        private uint CurrentProtocol;
        private uint Mifare_Len = 0;

        #endregion
        
        /// <summary>
        /// Raised from the monitor callback. Handlers receive ScardStatusChangedEventArgs through
        /// the plain EventArgs parameter and must cast it.
        /// </summary>
        public event EventHandler onSCardStatusChange;

        /// <summary>
        /// Failure throws instead of returning false, so this only ever returns true.
        /// </summary>
        public bool Open()
        {
            // A failed EstablishContext throws with the wrapper's error text.
            uIntResult = SCARD.EstablishContext(SCARD_SCOPE_USER, lngNull, lngNull, ref hContext);
            if (uIntResult != ERRORS.SCARD_S_SUCCESS)
            {
                throw new Exception("PC/SC ERROR: " + SpringCardPCSC.ERRORS.returnErrorStr(uIntResult));
            }

            return true;
        }

        public void Close()
        {
            // The channel is disconnected only after FindCard has obtained a card handle; the
            // context from Open is released in any case.
            if (CardHandle != IntPtr.Zero)
            {
                scard.DisconnectUnpower();
            }

            // A failed release throws before StopMonitor runs, so in that case the monitor is not
            // stopped.
            uIntResult = SCARD.ReleaseContext(hContext);
            if (uIntResult != ERRORS.SCARD_S_SUCCESS)
            {
                throw new Exception("PC/SC ERROR: " + SpringCardPCSC.ERRORS.returnErrorStr(uIntResult));
            }

            // StopMonitor acts on the library-wide default reader set by StartMonitor, and
            // whatever it throws is swallowed.
            try
            {
                StopMonitor();
            }
            catch (Exception)
            {
            }
        }

        public CardInfo ReadInfo(string reader)
        {
            return FindCard(reader);
        }

        /// <summary>
        /// Each call disconnects the previous channel and replaces scard with a new shared T=0/T=1
        /// channel, and every later read and write goes through that channel. Returns null if the
        /// channel did not connect.
        /// </summary>
        private GenericPCSCardInfo FindCard(string reader)
        {
            if (scard != null && scard.Connected)
                scard.DisconnectUnpower();
            scard = new SCardChannel(reader);
            scard.ProtocolAsString = "T=0|T=1";
            scard.ShareModeAsString = "SHARED";

            scard.Connect();

            // Copied even when the connection failed, so Close sees whatever handle the channel
            // holds.
            CardHandle = scard._hCard;

            if (scard.Connected)
            {
                // FF CA 00 00 00 is the PC/SC GET DATA command that asks the reader for the card
                // identifier.
                CAPDU ReadCardSN = new CAPDU(0xFF, 0xCA, 0, 0, 0);
                RAPDU ReadCardSN_RESP = scard.Transmit(ReadCardSN);
                GenericPCSCardInfo cardinfo = new GenericPCSCardInfo();
                cardinfo.ID = ReadCardSN_RESP.Bytes;
                // IDLen is the size of the response's data part, cast to a byte.
                cardinfo.IDLen = (byte)ReadCardSN_RESP.data.Size;

                return cardinfo;
            }
            return null;
        }

        /// <summary>
        /// For sector 0 this returns 32 bytes from blocks 1 and 2. For other sectors it returns 48
        /// bytes from blocks 0 to 2, and block 3 is never read. A key that does not load throws.
        /// </summary>
        public byte[] ReadSector(GenericPCSCardInfo info, byte sector, byte[] key)
        {
            byte[] data = new byte[48];

            // When the channel is not connected, a zero-filled 48-byte array comes back instead of
            // an error.
            if (scard.Connected)
            {
                string loadKeysResult = LoadKeys(key);
                if (loadKeysResult == "Success")
                {
                    // Authenticating on the sector's first block (sector * 4) covers the blocks
                    // read below; for example, sector 3 sends block 0C.
                    string authenticateResult = GeneralAuthenticate((byte)(sector * 4));
                    // GeneralAuthenticate throws on failure while connected, so this test fails
                    // only if the channel dropped in between, and then the zero-filled array is
                    // returned.
                    if (authenticateResult == "Success")
                    {
                        if (sector != 0)
                        {
                            for (int j = 0; j < 3; j++)
                            {
                                // ReadBinary replaces baRBufBlock with the response, and the
                                // response's first 16 bytes go to offset j * 16.
                                result = ReadBinary((byte)(sector * 4 + j), ref baRBufBlock);
                                if (result != "Success")
                                {
                                    throw new Exception("PCSCMifareReadBlock ERROR: " + result);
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
                            byte[] data2 = new byte[32];
                            // Starting at j = 1 skips block 0, so block 1 lands at offset 0 and
                            // block 2 at offset 16.
                            for (int j = 1; j < 3; j++)
                            {
                                result = ReadBinary((byte)(sector * 4 + j), ref baRBufBlock);
                                if (result != "Success")
                                {
                                    throw new Exception("PCSCMifareReadBlock ERROR: " + result);
                                }
                                switch (j)
                                {
                                    case 1:
                                        Array.Copy(baRBufBlock, 0, data2, 0, 16);
                                        break;
                                    case 2:
                                        Array.Copy(baRBufBlock, 0, data2, 16, 16);
                                        break;
                                }
                            }
                            return data2;
                        }
                    }
                }
                else
                {
                    throw new Exception("PCSCMifareLoadKeys ERROR: " + loadKeysResult);
                }
            }

            return data;
        }

        public byte[] ReadSectorComplete(GenericPCSCardInfo info, byte sector, byte[] key)
        {
            return ReadMifareComplete(info, sector, key);
        }

        private byte[] ReadMifareComplete(GenericPCSCardInfo info, byte sector, byte[] key)
        {
            baRBufBlock = new byte[16];
            byte[] data = new byte[64];
            String result = "";

            // A disconnected channel yields 64 zero bytes; every other failure throws with the
            // helper's message.
            if (scard.Connected)
            {
                result = LoadKeys(key);
                if (result == "Success")
                {
                    result = GeneralAuthenticate((byte)(sector * 4));
                    if (result == "Success")
                    {
                        // Reads all four blocks, trailer included: sector 1 gives blocks 4 to 7 at
                        // offsets 0, 16, 32 and 48.
                        for (int j = 0; j < 4; j++)
                        {
                            byte blockNum = (byte)(sector * 4 + j);
                            result = ReadBinary(blockNum, ref baRBufBlock);
                            if (result != "Success")
                            {
                                throw new Exception("PCSCMifareReadBlock ERROR: " + result);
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
                    else
                    {
                        throw new Exception("PCSCMifareAuth ERROR: " + result);
                    }
                }
                else
                {
                    throw new Exception("PCSCMifareLoadKeys ERROR: " + result);
                }
            }

            return data;
        }

        public void WriteBlock(GenericPCSCardInfo info, byte sector, byte block, byte[] key, byte[] data)
        {
            WriteMifare(info, sector, block, key, data);
        }

        public void WriteSector(GenericPCSCardInfo info, byte sector, byte[] key, byte[] data)
        {
            WriteMifare(info, sector, key, data);
        }

        /// <summary>
        /// Writes one 16-byte block. The address is sector * 4 + block, so sector 2, block 1 is
        /// block 9. If LoadKeys does not report Success, nothing is written and this throws.
        /// </summary>
        private void WriteMifare(GenericPCSCardInfo info, byte sector, byte block, byte[] key, byte[] data)
        {
            if (data.Length != 16)
            {
                throw new Exception(Localization.Strings.Longitud16);
            }

            byte nBlockAddr = (byte)(sector * 4 + block);

            if (scard.Connected)
            {
                string loadKeysResult = LoadKeys(key);
                if (loadKeysResult == "Success")
                {
                    string authenticateResult = GeneralAuthenticate((byte)(sector * 4));
                    // A failed authentication throws inside GeneralAuthenticate, so this branch is
                    // skipped only when the channel dropped, and then nothing is written.
                    if (authenticateResult == "Success")
                    {
                        // The length is always 16 here and is sent as the Lc byte 10.
                        result = UpdateBinary(nBlockAddr, (byte)data.Length, data);
                        if (result != "Success")
                        {
                            throw new Exception("CasMifareWriteBlock ERROR: " + result);
                        }
                    }
                }
                else
                {
                    throw new Exception("PCSCMifareLoadKeys ERROR: " + loadKeysResult);
                }
            }
        }

        /// <summary>
        /// A null data array is ignored. Sectors other than 0 accept 48 or 240 bytes; a sector below
        /// 32 takes the first 48 in blocks 0 to 2, and a large sector of a 4K card (32 and above,
        /// 16 blocks from block 128 + (sector - 32) * 16) takes all of them in its data blocks.
        /// Sector 0 needs at least 32 bytes and writes only blocks 1 and 2.
        /// </summary>
        private void WriteMifare(GenericPCSCardInfo info, byte sector, byte[] key, byte[] data)
        {
            byte[] temp = new byte[16];

            if (data == null)
            {
                return;
            }

            // If the channel is disconnected, the whole call returns without writing and without
            // an error.
            if (scard.Connected)
            {
                string result = LoadKeys(key);
                // The authentication block comes from CardInfo.FirstBlock, whereas the read
                // methods use sector * 4.
                int firstBlock = CardInfo.FirstBlock(sector);

                if (result == "Success")
                {
                    result = GeneralAuthenticate((byte)firstBlock);
                    if (result == "Success")
                    {
                        if (sector != 0)
                        {
                            // The length is checked only after the key load and authentication
                            // have already been sent.
                            if ((data.Length != 48) && (data.Length != 240))
                            {
                                throw new Exception(Localization.Strings.Longitud48);
                            }
                            // All blocks reuse the same 16-byte temp buffer, which is refilled
                            // before each UpdateBinary; the first block that fails stops the write.
                            for (int i = 0; i < (sector < 32 ? 3 : data.Length / 16); i++)
                            {
                                // Cases 0 to 2 copy from offsets 0, 16 and 32, which is the same
                                // as the default's i * 16, so block i always takes bytes i * 16 to
                                // i * 16 + 15. With 240 bytes that gives 15 blocks.
                                switch (i)
                                {
                                    case 0:
                                        Array.Copy(data, 0, temp, 0, 16);
                                        result = UpdateBinary((byte)(firstBlock + i), (byte)temp.Length, temp);
                                        break;
                                    case 1:
                                        Array.Copy(data, 16, temp, 0, 16);
                                        result = UpdateBinary((byte)(firstBlock + i), (byte)temp.Length, temp);
                                        break;
                                    case 2:
                                        Array.Copy(data, 32, temp, 0, 16);
                                        result = UpdateBinary((byte)(firstBlock + i), (byte)temp.Length, temp);
                                        break;
                                    default:
                                        Array.Copy(data, i * 16, temp, 0, 16);
                                        result = UpdateBinary((byte)(firstBlock + i), (byte)temp.Length, temp);
                                        break;
                                }
                                if (result != "Success")
                                {
                                    throw new Exception("CasMifareWriteBlock ERROR: " + result);
                                }
                            }
                        }
                        else
                        {
                            if (data.Length < 32)
                            {
                                throw new Exception(Localization.Strings.Longitud32);
                            }

                            byte[] block1 = new byte[16];
                            byte[] block2 = new byte[16];

                            Array.Copy(data, 0, block1, 0, 16);
                            Array.Copy(data, 16, block2, 0, 16);

                            // Block 1 is written before block 2; if block 1 fails, block 2 is not
                            // attempted.
                            result = UpdateBinary(0x01, (byte)block1.Length, block1);
                            if (result == "Success")
                            {
                                result = UpdateBinary(0x02, (byte)block2.Length, block2);
                                if (result != "Success")
                                {
                                    throw new Exception("CasMifareWriteBlock ERROR: " + result);
                                }
                            }
                            else
                            {
                                throw new Exception("CasMifareWriteBlock ERROR: " + result);
                            }                            
                        }
                    }
                }
                else
                {
                    throw new Exception("PCSCMifareLoadKeys ERROR: " + result);
                }
            }
        }

        /// <summary>
        /// Puts the block number in both P1 and P2 first, then retries with P1 00 and the block in
        /// P2: block 9 sends FF B0 09 09 00, then FF B0 00 09 00. The return value is always
        /// Success, and a second failure throws with the status text.
        /// </summary>
        public string ReadBinary(byte block, ref byte[] baRBufBlock)
        {
            string pBlockNumber = block.ToString("X2");

            CAPDU apdu = new CAPDU("FF B0 " + pBlockNumber + " " + pBlockNumber + " 00");
            RAPDU ret = scard.Transmit(apdu);

            if (ret.SWString == "Success")
            {
                // The caller's array is replaced by the response bytes rather than filled, so its
                // length follows the response.
                baRBufBlock = ret.Bytes;

                return "Success";
            }

            apdu = new CAPDU("FF B0 00 " + pBlockNumber + " 00");
            ret = scard.Transmit(apdu);
            if (ret.SWString == "Success")
            {
                baRBufBlock = ret.Bytes;
                return "Success";
            }

            throw new Exception(ret.SWString);
        }

        /// <summary>
        /// Sends the key as hex pairs after key number 03 in P2, first with P1 00 and then with P1
        /// 20. Lc is fixed at 06 whatever the key's length: a key of six FF bytes sends FF 82 00 03
        /// 06 FF FF FF FF FF FF. Unlike ReadBinary, a second failure returns the status text
        /// instead of throwing.
        /// </summary>
        public string LoadKeys(byte[] key)
        {
            string pValue = "";
            for (int i = 0; i < key.Length; i++)
            {
                pValue += key[i].ToString("X2") + " ";
            }

            CAPDU apdu = new CAPDU("FF 82 00 03 06 " + pValue);
            RAPDU ret = scard.Transmit(apdu);

            if(ret.SWString == "Success")
            {
                return "Success";
            }

            apdu = new CAPDU("FF 82 20 03 06 " + pValue);
            ret = scard.Transmit(apdu);
            if (ret.SWString == "Success")
            {
                return "Success";
            }

            return ret.SWString;
        }

        /// <summary>
        /// The data field is 01 00, then the block, then
        /// 60 (the value of KeyTypeA), then the key location: 03 first, then 00. When not connected
        /// it returns a message string instead of throwing.
        /// </summary>
        public string GeneralAuthenticate(byte block)
        {
            // This is the only helper that checks the connection itself; the others call
            // scard.Transmit directly.
            if (scard.Connected)
            {
                String pBlockNumber = block.ToString("X2");

                // Block 12 is sent as 0C, and the key number 03 matches the one LoadKeys uses in
                // P2.
                CAPDU apdu = new CAPDU("FF 86 00 00 05 01 00 " + pBlockNumber + " 60 03");
                RAPDU ret = scard.Transmit(apdu);

                if (ret.SWString == "Success")
                {
                    return "Success";
                }

                apdu = new CAPDU("FF 86 00 00 05 01 00 " + pBlockNumber + " 60 00");
                ret = scard.Transmit(apdu);
                if (ret.SWString == "Success")
                {
                    return "Success";
                }

                // Only the second failure throws, with its status text as the message.
                throw new Exception(ret.SWString);
            }

            return "The user-specified timeout value has expired.";
        }

        /// <summary>
        /// Uses the same two-step addressing as ReadBinary: block 9 with 16 bytes sends FF D6 09 09
        /// 10 followed by the data, then FF D6 00 09 10 with the same data. A second failure
        /// returns the status text, which both WriteMifare overloads turn into an exception.
        /// </summary>
        public string UpdateBinary(byte block, byte dataLength, byte[] data)
        {
            string pBlockNumber = block.ToString("X2");
            string pDataLength = dataLength.ToString("X2");
            string pData = "";

            for (int i = 0; i < data.Length; i++)
            {
                pData += data[i].ToString("X2") + " ";
            }

            CAPDU apdu = new CAPDU("FF D6 " + pBlockNumber + " " + pBlockNumber + " " + pDataLength + " " + pData);
            RAPDU ret = scard.Transmit(apdu);

            if (ret.SWString == "Success")
            {
                return "Success";
            }

            apdu = new CAPDU("FF D6 00 " + pBlockNumber + " " + pDataLength + " " + pData);
            ret = scard.Transmit(apdu);
            if (ret.SWString == "Success")
            {
                return "Success";
            }

            return ret.SWString;
        }

        /// <summary>
        /// Sets the library-wide SCARD.DefaultReader and DefaultCardChannel, so a later call
        /// replaces them and StopMonitor stops only the last reader set. Status changes are routed
        /// to onStatusChangedInternal.
        /// </summary>
        public void StartMonitor(String readerName)
        {
            SCARD.DefaultReader = new SCardReader(readerName);
            SCARD.DefaultCardChannel = new SCardChannel(SCARD.DefaultReader);

            SCardReader.StatusChangeCallback cb = new SCardReader.StatusChangeCallback(onStatusChangedInternal);
            SCARD.DefaultReader.StartMonitor(cb);
        }

        /// <summary>
        /// Wraps the raw reader state and card buffer in ScardStatusChangedEventArgs. When there is
        /// no subscriber, the change is dropped.
        /// </summary>
        internal void onStatusChangedInternal(UInt32 readerState, CardBuffer cb)
        {
            if (onSCardStatusChange != null)
            {
                onSCardStatusChange(this, new ScardStatusChangedEventArgs(readerState, cb));
            }
        }

        /// <summary>
        /// Acts on SCARD.DefaultReader, which within this class only StartMonitor sets.
        /// </summary>
        public void StopMonitor()
        {
            SCARD.DefaultReader.StopMonitor();
        }
    }
}
