namespace CardLibrary
{
    /// <summary>
    /// What a reader tells of the card it found: its identifier, and, where the reader knows them,
    /// the card's technology and the name of its identifier field.
    /// </summary>
    public abstract class CardInfo
    {
        protected byte[] id;
        protected byte idLen;

        /// <summary>
        /// The identifier buffer as the reader returned it; only the first IDLen bytes count.
        /// </summary>
        public byte[] ID
        {
            get { return id; }
            internal set { id = value; }
        }

        public byte IDLen
        {
            get { return idLen; }
            internal set { idLen = value; }
        }

        public abstract string IDString { get; }

        public string CardType { get; internal set; }

        public string UIField { get; internal set; }
    }
}
