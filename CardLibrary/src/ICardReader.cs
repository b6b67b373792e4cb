namespace CardLibrary
{
    /// <summary>
    /// What every reader model offers: open the device, find the card in it and close again.
    /// </summary>
    public interface ICardReader
    {
        bool Open();

        void Close();

        CardInfo ReadInfo();

        /// <summary>
        /// Finds the card in the named reader; models with a single reader return null.
        /// </summary>
        CardInfo ReadInfo(string reader);
    }
}
