using CardLibrary.Cards;

namespace CardLibrary.Readers
{
    /// <summary>
    /// The VELDETO4200 is driven like the VELDETO2200; only the card it reports is a
    /// VELDETO4200CardInfo.
    /// </summary>
    internal class VELDETO4200CardReader : VELDETO2200CardReader
    {
        public new CardInfo ReadInfo()
        {
            CardInfo found = base.ReadInfo();
            return new VELDETO4200CardInfo { ID = found.ID, IDLen = found.IDLen };
        }
    }
}
