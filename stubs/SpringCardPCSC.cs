// Stand-in for the SpringCard PC/SC SDK (namespace SpringCardPCSC) and for the PC/SC readers behind
// it: each simulated reader holds one MIFARE 1K card and answers the reader APDUs CardLibrary sends
// (FF CA, FF 82, FF 86, FF B0, FF D6, FF F3, FF F4). The readers are named in the environment
// variable PCSC_READERS, separated by ';'; when it is unset there is one, "Simulated PCSC Reader 0".
// Only the calls CardLibrary makes are here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Stubs;

namespace SpringCardPCSC
{
    public class SCARD
    {
        public static SCardReader DefaultReader;
        public static SCardChannel DefaultCardChannel;

        private static readonly Dictionary<string, SimulatedCard> tarjetas = new Dictionary<string, SimulatedCard>();

        public static string[] Readers
        {
            get
            {
                string nombres = Environment.GetEnvironmentVariable("PCSC_READERS");
                return string.IsNullOrEmpty(nombres) ? new string[] { "Simulated PCSC Reader 0" } : nombres.Split(';');
            }
        }

        public static uint EstablishContext(uint dwScope, IntPtr pvReserved1, IntPtr pvReserved2, ref IntPtr phContext)
        {
            phContext = new IntPtr(1);
            return ERRORS.SCARD_S_SUCCESS;
        }

        public static uint ReleaseContext(IntPtr hContext)
        {
            return ERRORS.SCARD_S_SUCCESS;
        }

        /// <summary>
        /// The card in the named reader, or null when no such reader is listed. Each reader's card
        /// gets its own UID, from the reader's place in the list.
        /// </summary>
        internal static SimulatedCard CardIn(string reader)
        {
            int indice = Array.IndexOf(Readers, reader);
            if (indice < 0)
                return null;
            lock (tarjetas)
            {
                if (!tarjetas.ContainsKey(reader))
                    tarjetas[reader] = new SimulatedCard(new byte[] { 0x04, 0x3B, 0x7E, (byte)(0x10 + indice) });
                return tarjetas[reader];
            }
        }
    }

    public class ERRORS
    {
        public const uint SCARD_S_SUCCESS = 0;

        public static string returnErrorStr(uint code)
        {
            return string.Format("PC/SC error 0x{0:X8}", code);
        }
    }

    public class CardBuffer
    {
        public readonly int Size;

        internal CardBuffer(byte[] bytes)
        {
            Size = bytes.Length;
        }
    }

    public class CAPDU
    {
        internal readonly byte[] Bytes;

        public CAPDU(byte CLA, byte INS, byte P1, byte P2, byte Le)
        {
            Bytes = new byte[] { CLA, INS, P1, P2, Le };
        }

        /// <summary>
        /// The APDU as hex text; spaces are ignored.
        /// </summary>
        public CAPDU(string s)
        {
            s = s.Replace(" ", "");
            Bytes = new byte[s.Length / 2];
            for (int i = 0; i < Bytes.Length; i++)
                Bytes[i] = byte.Parse(s.Substring(2 * i, 2), NumberStyles.HexNumber);
        }
    }

    public class RAPDU
    {
        /// <summary>
        /// The response data followed by SW1 and SW2.
        /// </summary>
        public readonly byte[] Bytes;
        public readonly CardBuffer data;
        private readonly int sw;

        internal RAPDU(byte[] datos, int sw)
        {
            this.sw = sw;
            data = new CardBuffer(datos);
            Bytes = new byte[datos.Length + 2];
            datos.CopyTo(Bytes, 0);
            Bytes[datos.Length] = (byte)(sw >> 8);
            Bytes[datos.Length + 1] = (byte)sw;
        }

        public string SWString
        {
            get
            {
                switch (sw)
                {
                    case 0x9000: return "Success";
                    case 0x6300: return "Authentication failed";
                    case 0x6982: return "Security status not satisfied";
                    case 0x6B00: return "Wrong parameter P1-P2";
                    default: return string.Format("Status word {0:X4}", sw);
                }
            }
        }
    }

    public class SCardReader
    {
        public delegate void StatusChangeCallback(uint ReaderState, CardBuffer CardAtr);

        private const uint SCARD_STATE_UNKNOWN = 0x0004;
        private const uint SCARD_STATE_PRESENT = 0x0020;
        /// <summary>
        /// The ATR a PC/SC reader builds for a contactless MIFARE Classic 1K card.
        /// </summary>
        private static readonly byte[] AtrMifare1K =
            { 0x3B, 0x8F, 0x80, 0x01, 0x80, 0x4F, 0x0C, 0xA0, 0x00, 0x00, 0x03, 0x06, 0x03, 0x00, 0x01, 0x00, 0x00, 0x00, 0x00, 0x6A };

        internal readonly string Name;
        private Thread monitor;

        public SCardReader(string readerName)
        {
            Name = readerName;
        }

        /// <summary>
        /// The simulated card never leaves the reader, so the monitor reports the state it finds
        /// when it starts, on a thread of its own as a real monitor does, and nothing after that.
        /// </summary>
        public void StartMonitor(StatusChangeCallback callback)
        {
            bool hayTarjeta = SCARD.CardIn(Name) != null;
            monitor = new Thread(() => callback(hayTarjeta ? SCARD_STATE_PRESENT : SCARD_STATE_UNKNOWN, hayTarjeta ? new CardBuffer(AtrMifare1K) : null));
            monitor.Start();
        }

        public void StopMonitor()
        {
            monitor.Join();
        }
    }

    public class SCardChannel
    {
        public IntPtr _hCard;
        public string ProtocolAsString;
        public string ShareModeAsString;

        private readonly string lector;
        private SimulatedCard card;
        private readonly byte[][] claves = new byte[32][];

        public SCardChannel(string readerName)
        {
            lector = readerName;
        }

        public SCardChannel(SCardReader reader) : this(reader.Name)
        {
        }

        public bool Connected
        {
            get { return card != null; }
        }

        public bool Connect()
        {
            card = SCARD.CardIn(lector);
            _hCard = Connected ? new IntPtr(1) : IntPtr.Zero;
            return Connected;
        }

        public void DisconnectUnpower()
        {
            card = null;
            _hCard = IntPtr.Zero;
        }

        /// <summary>
        /// Answers the reader's own APDUs (class FF) for the card; block addresses are P1 * 256 + P2.
        /// </summary>
        public RAPDU Transmit(CAPDU command)
        {
            byte[] c = command.Bytes;
            byte[] datos = new byte[c.Length > 5 ? c.Length - 5 : 0];
            Array.Copy(c, c.Length - datos.Length, datos, 0, datos.Length);
            int bloque = c[2] * 256 + c[3];
            byte[] leido;

            if (card == null)
                return new RAPDU(new byte[0], 0x6F00);
            if (c[0] != 0xFF)
                return new RAPDU(new byte[0], 0x6E00);
            switch (c[1])
            {
                case 0xCA: // get data: the UID
                    return new RAPDU(card.Uid, 0x9000);
                case 0x82: // load key into the slot in P2
                    if (c[3] >= claves.Length || datos.Length != 6)
                        return new RAPDU(new byte[0], 0x6B00);
                    claves[c[3]] = datos;
                    return new RAPDU(new byte[0], 0x9000);
                case 0x86: // general authenticate: 01 00 block key-type slot
                    if (datos.Length != 5 || datos[4] >= claves.Length)
                        return new RAPDU(new byte[0], 0x6B00);
                    return new RAPDU(new byte[0], card.Authenticate(datos[2], claves[datos[4]], datos[3] == 0x61) ? 0x9000 : 0x6300);
                case 0xF3: // read with the key A in the command
                    if (!card.Authenticate(bloque, datos, false))
                        return new RAPDU(new byte[0], 0x6300);
                    goto case 0xB0;
                case 0xB0: // read binary
                    if (bloque >= 64)
                        return new RAPDU(new byte[0], 0x6B00);
                    leido = card.Read(bloque);
                    return leido != null ? new RAPDU(leido, 0x9000) : new RAPDU(new byte[0], 0x6982);
                case 0xF4: // write: 16 data bytes, then the key A
                    byte[] clave = new byte[datos.Length < 22 ? 0 : 6];
                    Array.Copy(datos, datos.Length - clave.Length, clave, 0, clave.Length);
                    if (!card.Authenticate(bloque, clave, false))
                        return new RAPDU(new byte[0], 0x6300);
                    goto case 0xD6;
                case 0xD6: // update binary
                    if (bloque >= 64)
                        return new RAPDU(new byte[0], 0x6B00);
                    return new RAPDU(new byte[0], card.Write(bloque, datos, 0) ? 0x9000 : 0x6982);
                default:
                    return new RAPDU(new byte[0], 0x6D00);
            }
        }
    }
}
