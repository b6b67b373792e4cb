// Stand-in for the SpringProx API (SpringProxAPI.SPROX) and its reader: a simulated reader that
// holds one MIFARE 1K card (ISO 14443-A, no T=CL). Only the calls CardLibrary makes are here.
using System;
using Stubs;

namespace SpringProxAPI
{
    public class SPROX
    {
        private const short MI_OK = 0;
        private const short MI_NOTAGERR = -1;
        private const short MI_AUTHERR = -4;
        private const short MI_WRITEERR = -16;

        private static readonly SimulatedCard card = new SimulatedCard(new byte[] { 0x04, 0x5E, 0x91, 0x2A });
        private static bool abierto;
        private static bool rf;

        public static short ReaderOpen(string device)
        {
            abierto = true;
            return MI_OK;
        }

        public static short ReaderClose()
        {
            abierto = false;
            rf = false;
            return MI_OK;
        }

        public static short ControlRF(byte mode)
        {
            rf = abierto && mode != 0;
            return abierto ? MI_OK : MI_NOTAGERR;
        }

        public static short ControlBuzzer(ushort duration)
        {
            return abierto ? MI_OK : MI_NOTAGERR;
        }

        /// <summary>
        /// Wakes the card up, a halted one too, and reports it as ISO 14443-A (tech type 1).
        /// </summary>
        public static short Find(ushort want_protos, ref ushort got_proto, byte[] uid, ref byte uidlen)
        {
            if (!rf)
                return MI_NOTAGERR;
            card.Halted = false;
            got_proto = 1;
            Array.Copy(card.Uid, uid, card.Uid.Length);
            uidlen = (byte)card.Uid.Length;
            return MI_OK;
        }

        public static short A_SelectAny(byte[] atq, byte[] snr, ref byte snrlen, byte[] sak)
        {
            if (!rf || card.Halted)
                return MI_NOTAGERR;
            atq[0] = 0x04;
            atq[1] = 0x00;
            Array.Copy(card.Uid, snr, card.Uid.Length);
            snrlen = (byte)card.Uid.Length;
            sak[0] = 0x08;
            return MI_OK;
        }

        /// <summary>
        /// A MIFARE Classic card does not answer the ATS request.
        /// </summary>
        public static short TclA_GetAts(byte cid, byte[] ats, ref byte atslen)
        {
            return MI_NOTAGERR;
        }

        public static short A_Halt()
        {
            if (!rf || card.Halted)
                return MI_NOTAGERR;
            card.Halted = true;
            return MI_OK;
        }

        /// <summary>
        /// There is no ISO 14443-B card in the field.
        /// </summary>
        public static short B_SelectAny(byte afi, byte[] atq)
        {
            return MI_NOTAGERR;
        }

        public static short TclB_Attrib(byte[] atq, byte cid, byte[] atr, ref byte atrlen)
        {
            return MI_NOTAGERR;
        }

        public static short B_Halt(byte[] pupi)
        {
            return MI_NOTAGERR;
        }

        /// <summary>
        /// Reads blocks 0 to 2 of the sector (48 bytes) with the given key A.
        /// </summary>
        public static short MifStReadSector(byte[] snr, byte sector, byte[] data, byte[] key)
        {
            short ret = Autenticar(sector * 4, key);
            for (int i = 0; ret == MI_OK && i < 3; i++)
                Array.Copy(card.Read(sector * 4 + i), 0, data, i * 16, 16);
            return ret;
        }

        public static short MifStReadBlock(byte[] snr, byte block, byte[] data, byte[] key)
        {
            short ret = Autenticar(block, key);
            if (ret == MI_OK)
                Array.Copy(card.Read(block), data, 16);
            return ret;
        }

        public static short MifStWriteSector(byte[] snr, byte sector, byte[] data, byte[] key)
        {
            short ret = Autenticar(sector * 4, key);
            for (int i = 0; ret == MI_OK && i < 3; i++)
                if (!card.Write(sector * 4 + i, data, i * 16))
                    ret = MI_WRITEERR;
            return ret;
        }

        public static short MifStWriteBlock(byte[] snr, byte block, byte[] data, byte[] key)
        {
            short ret = Autenticar(block, key);
            if (ret == MI_OK && !card.Write(block, data, 0))
                ret = MI_WRITEERR;
            return ret;
        }

        private static short Autenticar(int block, byte[] key)
        {
            if (!rf || card.Halted)
                return MI_NOTAGERR;
            return card.Authenticate(block, key, false) ? MI_OK : MI_AUTHERR;
        }
    }
}
