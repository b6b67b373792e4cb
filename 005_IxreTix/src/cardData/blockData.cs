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
            get
            {
                string s = this.Text.Replace(" ", string.Empty);
                byte[] datos = new byte[s.Length / 2];
                for (int i = 0; i < datos.Length; i++)
                    datos[i] = Convert.ToByte(s.Substring(2 * i, 2), 16);
                return datos;
            }
            set
            {
                this.Text = value == null ? string.Empty : BitConverter.ToString(value).Replace("-", " ");
            }
        }
    }
}
