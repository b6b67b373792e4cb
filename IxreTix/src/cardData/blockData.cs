using System;

namespace IxreTix.cardData
{
    /// <summary>
    /// Shows and edits one 16-byte block as hex, "00 11 22 ... FF".
    /// </summary>
    public class blockData : MaskedHexBox
    {
        public blockData()
        {
            this.MaxLength = 47;
        }

        /// <summary>
        /// The bytes the text holds, whatever their number; null clears the text.
        /// </summary>
        public byte[] Datos
        {
            get { return this.Bytes; }
            set
            {
                this.Text = value == null ? string.Empty : BitConverter.ToString(value).Replace("-", " ");
            }
        }
    }
}
