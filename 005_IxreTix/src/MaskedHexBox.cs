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

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            e.Handled = !(System.Uri.IsHexDigit(e.KeyChar) || e.KeyChar == ' ' || char.IsControl(e.KeyChar));
            base.OnKeyPress(e);
        }
    }
}
