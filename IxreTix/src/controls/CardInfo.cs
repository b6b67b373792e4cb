using System.Windows.Forms;

namespace IxreTix.controls
{
    /// <summary>
    /// The card found: its type, where the reader tells it, and its identifier.
    /// </summary>
    public class CardInfo : Label
    {
        public void SetInfo(CardLibrary.CardInfo info)
        {
            this.Text = (info.CardType != null ? info.CardType + "    " : "") + (info.UIField ?? "ID") + ": " + info.IDString;
        }
    }
}
