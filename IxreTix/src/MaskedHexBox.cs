using System.Windows.Forms;

namespace IxreTix
{
    /// <summary>
    /// Text box for hex bytes: it takes hex digits and spaces only, in upper case, and by default
    /// room for a six-byte key ("FF FF FF FF FF FF").
    /// </summary>
    public class MaskedHexBox : TextBox
    {
        public MaskedHexBox()
        {
            this.CharacterCasing = CharacterCasing.Upper;
            this.MaxLength = 17;
        }

        /// <summary>
        /// The bytes the text holds, two hex digits each; spaces don't count.
        /// </summary>
        internal byte[] Bytes
        {
            get
            {
                string s = this.Text.Replace(" ", string.Empty);
                byte[] bytes = new byte[s.Length / 2];
                for (int i = 0; i < bytes.Length; i++)
                    bytes[i] = System.Convert.ToByte(s.Substring(2 * i, 2), 16);
                return bytes;
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            e.Handled = !(System.Uri.IsHexDigit(e.KeyChar) || e.KeyChar == ' ' || char.IsControl(e.KeyChar));
            base.OnKeyPress(e);
        }
    }
}
