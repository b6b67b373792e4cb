/*
 * Holds what a SpringCard reader reports about a contactless card and renders its byte fields as
 * uppercase hex strings. MIFAREType gates the ATQ and SAK views: with the default NoAplicable,
 * ATQString and FullATQString return null, and only type A yields a SAKString. IsTCL gates
 * ATSString in the same way, and ATSLen bounds how many ATS bytes it prints. Setters are internal,
 * so code in the library fills the arrays and lengths before the string properties are read, and
 * each of those properties expects its array to be set.
 */
using System;

namespace CardLibrary.Cards
{
    public class SpringCardInfo : CardInfo
    {
        public const String TYPE_ISO_IEC_14443_A = "ISO/IEC 14443-A";
        public const String TYPE_ISO_IEC_14443_B = "ISO/IEC 14443-B";
        public const String TYPE_CALYPSO_INNOVATRON = "Calypso (Innovatron)";
        public const String TYPE_ISO_IEC_15693 = "ISO/IEC 15693";
        public const String TYPE_NXP_ICODE_1 = "NXP ICODE-1";
        public const String TYPE_ASK_CTS256B_CTS512B = "ASK CTS256B/CTS512B";
        public const String TYPE_ST_MICROELECTRONICS = "S.T. MicroElectronics";
        public const String TYPE_INSIDE_CONTACTLESS = "Inside Contactless";

        /// <summary>
        /// NoAplicable (value 2) is the default and marks a card with no ATQ, while HasATQField is
        /// true for both A and B.
        /// </summary>
        public enum SpringCardMIFAREType
        {
            A = 0,
            B = 1,
            NoAplicable = 2

        };
        public enum SpringCardMIFARESubtype
        {
            UNKNOWN = 0,
            DESFIRE,     // MIFARE   / ISO/IEC 14443-A
            MIFARE_1K,   // MIFARE 1K / ISO/IEC 14443-A
            MIFARE_4K,   // MIFARE 4K / ISO/IEC 14443-A
            MIFARE_ULTRALIGHT // MIFARE Ultralight / ISO/IEC 14443-A
        }
        public const String ID_UID = "UID";
        public const String ID_SNR = "SNR";
        public const String ID_PUPI = "PUPI";

        private SpringCardMIFAREType mifareType = SpringCardMIFAREType.NoAplicable;
        public SpringCardMIFAREType MIFAREType
        {
            get { return mifareType; }
            internal set { mifareType = value; }
        }

        private SpringCardMIFARESubtype mifareSubType = SpringCardMIFARESubtype.UNKNOWN;
        public SpringCardMIFARESubtype MIFARESubType
        {
            get { return mifareSubType; }
            internal set { mifareSubType = value; }
        }

        public bool HasATQField
        {
            get { return (mifareType != SpringCardMIFAREType.NoAplicable); }
        }
        public bool HasSAKField
        {
            get { return (MIFAREType == SpringCardMIFAREType.A); }
        }

        private byte[] atq = null;
        public byte[] ATQ
        {
            get { return atq; }
            internal set { atq = value; }
        }

        /// <summary>
        /// Type B prints atq bytes 0 through 4 in order, ten hex digits, so its ATQ needs at least
        /// 5 bytes. Type A prints byte 1 and then byte 0, so atq {0x44, 0x00} gives "0044", and
        /// that branch needs 2 bytes.
        /// </summary>
        public string ATQString
        {
            get
            {
                if (mifareType == SpringCardMIFAREType.NoAplicable)
                    return null;
                if (mifareType == SpringCardMIFAREType.B)
                {
                    string output = String.Empty;
                    for (int i = 0; i <= 4; i++)
                        output += string.Format("{0:X02}", atq[i]);
                    return output;
                }
                else
                {
                    return string.Format("{0:X02}{1:X02}", atq[1], atq[0]);
                }
            }
        }

        public string FullATQString
        {
            get
            {
                if (mifareType == SpringCardMIFAREType.NoAplicable)
                    return null;
                // Together with the check above, only type B cards reach the loop. The loop reads atq
                // bytes 4 through 11, so a type B ATQ must be at least 12 bytes long.
                if (mifareType == SpringCardMIFAREType.A)
                    return null;
                String tmpSerial = String.Empty;
                for (int i = 4; i <= 11; i++)
                    tmpSerial += string.Format("{0:X02}", atq[i]);
                return tmpSerial;
            }
        }

        private byte[] sak = null;
        public byte[] SAK
        {
            get { return sak; }
            internal set { sak = value; }
        }

        /// <summary>
        /// Prints only sak[0] as two hex digits, so 0x08 gives "08" and any later bytes are
        /// ignored. Any type other than A returns null.
        /// </summary>
        public string SAKString
        {
            get
            {
                if (!HasSAKField)
                    return null;

                return string.Format("{0:X02}", sak[0]);
            }
        }

        private bool isTcl = false;
        public bool IsTCL
        {
            get { return isTcl; }
            internal set { isTcl = value; }
        }

        private byte[] ats = null;
        public byte[] ATS
        {
            get { return ats; }
            internal set { ats = value; }
        }

        private int atsLen = 0;
        public int ATSLen
        {
            get { return atsLen; }
            internal set { atsLen = value; }
        }

        /// <summary>
        /// Returns null unless IsTCL is set. Otherwise it prints the first ATSLen bytes of ATS, so
        /// an ATSLen of 0 gives an empty string, and ATSLen must not exceed the length of ats.
        /// </summary>
        public string ATSString
        {
            get
            {
                if (!isTcl)
                    return null;

                string tmpATS = String.Empty;
                for (int i = 0; i < atsLen; i++)
                    tmpATS += string.Format("{0:X02}", ats[i]);
                return tmpATS;
            }
        }

        /// <summary>
        /// Uses the same rendering as the generic card info: the first idLen bytes of id, two
        /// uppercase digits each, so {0x04, 0xA1} gives "04A1".
        /// </summary>
        public override string IDString
        {
            get
            {
                string s = "";
                for (int i = 0; i < idLen; i++)
                    s += string.Format("{0:X02}", id[i]);

                return s;
            }
        }
    }
}
