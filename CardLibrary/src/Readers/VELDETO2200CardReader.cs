using System;
using System.Threading;
using CV2200Library;

using CardLibrary.Cards;
using CardLibrary.Localization;

namespace CardLibrary.Readers
{
    /// <summary>
    /// Reader for the VELDETO2200 model. All calls share one context and one card handle held in
    /// fields, so an instance serves one card at a time and is not meant for use from several
    /// threads at once.
    /// </summary>
    internal class VELDETO2200CardReader : ICardReader
    {
        #region Constants

        // SmartcardScope
        private const int SCARD_SCOPE_USER = 0x0000;                    // Scope in user space
        private const int SCARD_SCOPE_TERMINAL = 0x0001;                // Scope in terminal
        private const int SCARD_SCOPE_SYSTEM = 0x0002;                  // Scope in system

        // SmartcardAttrib
        private const int SCARD_AUTOALLOCATE = -1;                      // Automatically allocate the receive buffer
        private const int SCARD_PROVIDER_PRIMARY = 1;                   // Primary service provider
        private const int SCARD_PROVIDER_CSP = 2;                       // CSP service provider

        // SmartcardProtocol
        private const int SCARD_PROTOCOL_UNDEFINED = 0x0000;            // There is no active protocol.
        private const int SCARD_PROTOCOL_T0 = 0x0001;                   // T=0 is the active protocol.
        private const int SCARD_PROTOCOL_T1 = 0x0002;                   // T=1 is the active protocol.
        private const int SCARD_PROTOCOL_RAW = 0x10000;                 // Raw is the active protocol.
        private const int SCARD_PROTOCOL_Tx = (SCARD_PROTOCOL_T0 | SCARD_PROTOCOL_T1);

        // SmartcardShareMode
        private const int SCARD_SHARE_EXCLUSIVE = 0x0001;               // This application will NOT share the card with other applications.
        private const int SCARD_SHARE_SHARED = 0x0002;                  // This application WILL share the card with other applications.
        private const int SCARD_SHARE_DIRECT = 0x0003;                  // Direct control of the reader, even without a card

        // SmartcardDisposition
        private const int SCARD_LEAVE_CARD = 0x00000000;                // Do not change the reset state of the card when closing the handle.
        private const int SCARD_RESET_CARD = 0x00000001;                // Reset the card when closing the handle.
        private const int SCARD_UNPOWER_CARD = 0x00000002;              // Power down the card when closing the handle.
        private const int SCARD_EJECT_CARD = 0x00000003;                // Eject the card when closing the handle.

        // SmartcardAttrValue
        private const int MAXIMUM_ATTR_STRING_LENGTH = 32;              // bytes
        private const int MAXIMUM_SMARTCARD_READERS = 10;

        // SmartcardState
        private const int SCARD_UNKNOWN = 0x0000;   // This value implies the driver is unaware of the current state of the reader.
        private const int SCARD_ABSENT = 0x0001;    // This value implies there is no card in the reader.
        private const int SCARD_PRESENT = 0x0002;   // This value implies there is a card is present in the reader, but that it has not been moved into position for use.
        private const int SCARD_SWALLOWED = 0x0003; // This value implies there is a card is present in the reader in position for use.  The card is not powered.
        private const int SCARD_POWERED = 0x0004;   // This value implies there is power is being provided to the card, but the reader driver is unaware of the mode of the card.
        private const int SCARD_NEGOTIABLE = 0x0005; // This value implies the card has been reset and is awaiting PTS negotiation.
        private const int SCARD_SPECIFIC = 0x0006;  // This value implies the card has been reset and specific communication protocols have been established.


        private const int SCARD_POWER_DOWN = 0x0000;
        private const int SCARD_COLD_RESET = 0x0001;
        private const int SCARD_WARM_RESET = 0x0002;

        public const int SCARD_PROTOCOL_SYNC = 16;

        #endregion Constants

        #region Variables

        /// <summary>
        /// Auth key type codes passed to CasMifareAuth. Only KeyTypeA is used below, so every
        /// sector is authenticated with key A.
        /// </summary>
        private byte KeyTypeA = 0x60;
        private byte KeyTypeB = 0x61;

        //Response
        private byte[] Mifare_SN = new byte[10];

        //Buffers
        private byte[] baRBufBlock = new byte[16];

        //Internal variables
        private uint lngNull = 0;
        private uint hContext = 0;
        private uint result = 0;
        private uint CurrentProtocol;
        private uint Mifare_Len = 0;
        private uint CardHandle = 0;
        #endregion Variables


        #region ICardReader Members

        /// <summary>
        /// Creates the context that FindCard and Close depend on. It must be called before
        /// ReadInfo, and it throws instead of returning false on failure.
        /// </summary>
        public bool Open()
        {
            // Waits 400 ms before every open, so each call to Open costs at least that long.
            Thread.Sleep(400);

            hContext = 0;
            result = VELDETO2200.CasEstablishContext(SCARD_SCOPE_USER, lngNull, lngNull, ref hContext);
            if (result != ERRORS.SCARD_S_SUCCESS)
            {
                throw new Exception("CasEstablishContext ERROR: " + ERRORS.returnErrorStr(result));
            }
            return true;
        }
        
        /// <summary>
        /// Releases the context only when a card was connected. If Open succeeded but no card was
        /// found, hContext is not released here. If the disconnect fails, the exception is thrown
        /// before the release is tried.
        /// </summary>
        public void Close()
        {
		      if(CardHandle != 0)
            {
			        result = VELDETO2200.CasDisconnect(CardHandle, SCARD_LEAVE_CARD);

			        if (result != ERRORS.SCARD_S_SUCCESS)
		            {
			            throw new Exception("CasDisconnect ERROR: " + ERRORS.returnErrorStr(result));
		            }
		            result = VELDETO2200.CasReleaseContext(hContext);
		            if (result != ERRORS.SCARD_S_SUCCESS)
		            {
			            throw new Exception("SCardReleaseContext ERROR: " + ERRORS.returnErrorStr(result));
		            }
	            }
        }

        public CardInfo ReadInfo()
        {
            return FindCard();
        }
        /// <summary>
        /// This model takes no reader name. Callers get null and must use the parameterless
        /// ReadInfo.
        /// </summary>
        public CardInfo ReadInfo(string reader)
        {
            //El VELDETO2200 no tiene lista de Lectores
            return null;
        }

        /// <summary>
        /// Tries the fixed device names with suffixes 0 to 4 in order. It moves to the next name
        /// only while the result is SCARD_W_REMOVED_CARD; any other failure stops the search at
        /// once. If every name reports a removed card, the last result is still not success, so the
        /// context is released and the method throws.
        /// </summary>
        private VELDETO2200CardInfo FindCard()
        {
            CurrentProtocol = 0;
            if (CardHandle != 0)
                VELDETO2200.CasDisconnect(CardHandle, SCARD_LEAVE_CARD);
            CardHandle = 0;
            result = VELDETO2200.CasConnectA(hContext, "CASTLES EZ710BU_CL 0", SCARD_SHARE_SHARED, SCARD_PROTOCOL_Tx, ref CardHandle, ref CurrentProtocol);

            if (result == ERRORS.SCARD_W_REMOVED_CARD)
            {
                result = VELDETO2200.CasConnectA(hContext, "CASTLES EZ710BU_CL 1", SCARD_SHARE_SHARED, SCARD_PROTOCOL_Tx, ref CardHandle, ref CurrentProtocol);
            }
            if (result == ERRORS.SCARD_W_REMOVED_CARD)
            {
                result = VELDETO2200.CasConnectA(hContext, "CASTLES EZ710BU_CL 2", SCARD_SHARE_SHARED, SCARD_PROTOCOL_Tx, ref CardHandle, ref CurrentProtocol);
            }
            if (result == ERRORS.SCARD_W_REMOVED_CARD)
            {
                result = VELDETO2200.CasConnectA(hContext, "CASTLES EZ710BU_CL 3", SCARD_SHARE_SHARED, SCARD_PROTOCOL_Tx, ref CardHandle, ref CurrentProtocol);
            }
            if (result == ERRORS.SCARD_W_REMOVED_CARD)
            {
                result = VELDETO2200.CasConnectA(hContext, "CASTLES EZ710BU_CL 4", SCARD_SHARE_SHARED, SCARD_PROTOCOL_Tx, ref CardHandle, ref CurrentProtocol);
            }
            if (result != ERRORS.SCARD_S_SUCCESS)
            {
                // The context is released before throwing, so Open must be called again before the
                // next FindCard.
                VELDETO2200.CasReleaseContext(hContext);
                throw new Exception("CasConnectA ERROR: " + ERRORS.returnErrorStr(result));
            }
            
            VELDETO2200CardInfo inf = new VELDETO2200CardInfo();
            // Mifare_SN is a shared 10-byte field. The serial from CasCLGetSN is also used by
            // every later CasMifareAuth call, so FindCard must run before any read or write.
            result = VELDETO2200.CasCLGetSN(CardHandle, Mifare_SN, 10, out Mifare_Len);
            if (result != ERRORS.SCARD_S_SUCCESS)
            {
                throw new Exception("CasCLGetSN ERROR: " + ERRORS.returnErrorStr(result));
            }

            // inf.ID is a copy of Mifare_SN, so a later FindCard leaves the ID held by this
            // returned info as it is. Only the first IDLen bytes are meaningful.
            inf.ID = (byte[])Mifare_SN.Clone();
            inf.IDLen = (byte)Mifare_Len;
            return inf;
        }

        public byte[] ReadSector(VELDETO2200CardInfo info, byte sector, byte[] key)
        {
            return ReadMifare(info, sector, key);
        }
        public byte[] ReadSectorComplete(VELDETO2200CardInfo info, byte sector, byte[] key)
        {
            return ReadMifareComplete(info, sector, key);
        }
        
        /// <summary>
        /// Returns the three data blocks of a sector as 48 bytes, with the trailer block left out.
        /// For sector 0 it returns only blocks 1 and 2 as 32 bytes, because block 0 is skipped. The
        /// info argument is not used; the card is the one from the last FindCard.
        /// </summary>
        private byte[] ReadMifare(VELDETO2200CardInfo info, byte sector, byte[] key)
        {
            baRBufBlock = new byte[16];
            byte[] salida = new byte[48];

            // The first block of a sector is sector*4, for example sector 5 gives block 20. The
            // byte cast wraps for sectors of 64 or more, so only sectors 0 to 63 address
            // correctly.
            result = VELDETO2200.CasMifareAuth(CardHandle, KeyTypeA, (byte)(sector * 4), key, Mifare_SN);
            if (result != ERRORS.SCARD_S_SUCCESS)
            {
                throw new Exception("CasMifareAuth ERROR: " + ERRORS.returnErrorStr(result));
            }
            
            if (sector != 0)
            {
                for (int i = 0; i < 3; i++)
                {
                    byte block = (byte)(sector * 4 + i);

                    result = VELDETO2200.CasMifareReadBlock(CardHandle, block, baRBufBlock);
                    if (result != ERRORS.SCARD_S_SUCCESS)
                    {
                        throw new Exception("CasMifareReadBlock ERROR: " + ERRORS.returnErrorStr(result));
                    }

                    switch (i)
                    {
                        case 0: // 1st 16 bytes
                            Array.Copy(baRBufBlock, 0, salida, 0, 16);
                            break;
                        case 1: // 2nd 16 bytes
                            Array.Copy(baRBufBlock, 0, salida, 16, 16);
                            break;
                        case 2: // 3rd 16 bytes
                            Array.Copy(baRBufBlock, 0, salida, 32, 16);
                            break;                            
                    }  
                }                      
            }
            else
            {
                byte[] salida2 = new byte[32];
                for (int i = 1; i < 3; i++) // 2nd 3rd Blocks
                {
                    result = VELDETO2200.CasMifareReadBlock(CardHandle, (byte)(sector * 4 + i), baRBufBlock);
                    if (result != ERRORS.SCARD_S_SUCCESS)
                    {
                        throw new Exception("CasMifareReadBlock ERROR: " + ERRORS.returnErrorStr(result));
                    }

                    switch (i)
                    {
                        case 1:
                            Array.Copy(baRBufBlock, 0, salida2, 0, 16);
                            break;
                        case 2:
                            Array.Copy(baRBufBlock, 0, salida2, 16, 16);
                            break;
                    }  
                }

                return salida2;
            }

            return salida;
        }
        
        /// <summary>
        /// Returns all four blocks, 64 bytes in total, trailer included. Sector 0 is not
        /// special-cased here, so block 0 is read as well.
        /// </summary>
        private byte[] ReadMifareComplete(VELDETO2200CardInfo info, byte sector, byte[] key)
        {
            baRBufBlock = new byte[16];
            byte[] salida = new byte[64];


            result = VELDETO2200.CasMifareAuth(CardHandle, KeyTypeA, (byte)(sector * 4), key, Mifare_SN);
            if (result != ERRORS.SCARD_S_SUCCESS)
            {
                throw new Exception("CasMifareAuth ERROR: " + ERRORS.returnErrorStr(result));
            }

            for (int i = 0; i < 4; i++)
            {
                byte block = (byte)(sector * 4 + i);

                result = VELDETO2200.CasMifareReadBlock(CardHandle, block, baRBufBlock);
                if (result != ERRORS.SCARD_S_SUCCESS)
                {
                    throw new Exception("CasMifareReadBlock ERROR: " + ERRORS.returnErrorStr(result));
                }

                switch (i)
                {
                    case 0: // 1st 16 bytes
                        Array.Copy(baRBufBlock, 0, salida, 0, 16);
                        break;
                    case 1: // 2nd 16 bytes
                        Array.Copy(baRBufBlock, 0, salida, 16, 16);
                        break;
                    case 2: // 3rd 16 bytes
                        Array.Copy(baRBufBlock, 0, salida, 32, 16);
                        break;
                    case 3: // 4th 16 bytes
                        Array.Copy(baRBufBlock, 0, salida, 48, 16);
                        break;
                }
            }
            return salida;
        }

        public void WriteSector(VELDETO2200CardInfo info, byte sector, byte[] key, byte[] data)
        {            
            WriteMifare(info, sector, key, data);
        }
        public void WriteBlock(VELDETO2200CardInfo info, byte sector, byte block, byte[] key, byte[] data)
        {
            WriteMifare(info, sector, block, key, data);
        }

        /// <summary>
        /// A null data argument returns without doing anything, not even authenticating. For
        /// sectors other than 0, data must be 48 or 240 bytes long. A sector below 32 takes the
        /// first 48 bytes, in blocks sector*4 through sector*4+2; a large sector of a 4K card (32
        /// and above, 16 blocks from block 128 + (sector - 32) * 16) takes all of them in its data
        /// blocks. The trailer is never touched, and the first block that fails stops the write.
        /// </summary>
        private void WriteMifare(VELDETO2200CardInfo info, byte sector, byte[] key, byte[] data)
        {
            if (data == null)
            {
                return;
            }

            int firstBlock = CardInfo.FirstBlock(sector);
            result = VELDETO2200.CasMifareAuth(CardHandle, KeyTypeA, (byte)firstBlock, key, Mifare_SN);
            if (result != ERRORS.SCARD_S_SUCCESS)
            {
                throw new Exception("CasMifareAuth ERROR: " + ERRORS.returnErrorStr(result));
            }

            if (sector != 0)
            {
                if (data.Length != 48 && data.Length != 240)
                    throw new Exception(Strings.Longitud48);

                for (int i = 0; i < (sector < 32 ? 3 : data.Length / 16); i++)
                {
                    switch (i)
                    {
                        case 0: // 1st 16 bytes
                            Array.Copy(data, 0, baRBufBlock, 0, 16);
                            // Writes go through the shared baRBufBlock, so a concurrent read on
                            // the same instance would corrupt them.
                            result = VELDETO2200.CasMifareWriteBlock(CardHandle, (byte)(firstBlock + i), baRBufBlock);
                            break;
                        case 1: // 2nd 16 bytes
                            Array.Copy(data, 16, baRBufBlock, 0, 16);
                            result = VELDETO2200.CasMifareWriteBlock(CardHandle, (byte)(firstBlock + i), baRBufBlock);
                            break;
                        case 2: // 3rd 16 bytes
                            Array.Copy(data, 32, baRBufBlock, 0, 16);
                            result = VELDETO2200.CasMifareWriteBlock(CardHandle, (byte)(firstBlock + i), baRBufBlock);
                            break;
                        default:
                            Array.Copy(data, i * 16, baRBufBlock, 0, 16);
                            result = VELDETO2200.CasMifareWriteBlock(CardHandle, (byte)(firstBlock + i), baRBufBlock);
                            break;
                    }
                    // Each block is checked before the next is written; earlier blocks may
                    // already be written when this throws.
                    if (result != ERRORS.SCARD_S_SUCCESS)
                    {
                        throw new Exception("CasMifareWriteBlock ERROR: " + ERRORS.returnErrorStr(result));
                    }
                }
            }
            else
            {
                // In sector 0 block 0 is never written. The first 32 bytes go to blocks 1 and 2,
                // and any extra bytes are ignored.
                if (data.Length < 32)
                {
                    throw new Exception(Strings.Longitud32);
                }
                
                byte[] res1 = new byte[16];
                byte[] res2 = new byte[16];

                Array.Copy(data, 0, res1, 0, 16);
                Array.Copy(data, 16, res2, 0, 16);

                result = VELDETO2200.CasMifareWriteBlock(CardHandle, 1, res1);
                if (result == ERRORS.SCARD_S_SUCCESS)
                {
                    result = VELDETO2200.CasMifareWriteBlock(CardHandle, 2, res2);
                    if (result != ERRORS.SCARD_S_SUCCESS)
                    {
                        throw new Exception("CasMifareWriteBlock ERROR: " + ERRORS.returnErrorStr(result));
                    }
                }
                else
                {
                    throw new Exception("CasMifareWriteBlock ERROR: " + ERRORS.returnErrorStr(result));
                }
            }            
        }
        /// <summary>
        /// block is relative to the sector (0 to 3), for example sector 2 and block 1 give absolute
        /// block 9. Block 3 is the sector trailer and is written without any check. Data must be
        /// exactly 16 bytes.
        /// </summary>
        private void WriteMifare(VELDETO2200CardInfo info, byte sector, byte block, byte[] key, byte[] data)
        {            
            if (data.Length != 16)
                throw new Exception(Strings.Longitud16);

            byte index = (byte)(sector * 4 + block);
            result = VELDETO2200.CasMifareAuth(CardHandle, KeyTypeA, (byte)(sector * 4), key, Mifare_SN);
            if (result != ERRORS.SCARD_S_SUCCESS)
            {
                throw new Exception("CasMifareAuth ERROR: " + ERRORS.returnErrorStr(result));
            }

            result = VELDETO2200.CasMifareWriteBlock(CardHandle, index, data);
            if (result != ERRORS.SCARD_S_SUCCESS)
            {
                throw new Exception("CasMifareWriteBlock ERROR: " + ERRORS.returnErrorStr(result));
            }            
        }

        #endregion ICardReader Members
    }
}
