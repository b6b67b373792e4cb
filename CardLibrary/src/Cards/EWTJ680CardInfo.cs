namespace CardLibrary.Cards
{
    /// <summary>
    /// Card found by the EWTJ-680 reader; its ID is shown in hex as the PC/SC cards' is.
    /// </summary>
    public class EWTJ680CardInfo : GenericPCSCardInfo
    {
    }
}
