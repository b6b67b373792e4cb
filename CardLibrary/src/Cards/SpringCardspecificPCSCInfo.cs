namespace CardLibrary.Cards
{
    /// <summary>
    /// Card found through the SpringCard-specific PC/SC reader; its identifier comes, like the
    /// generic PC/SC reader's, from the get-data APDU.
    /// </summary>
    public class SpringCardspecificPCSCInfo : GenericPCSCardInfo
    {
    }
}
