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

        /// <summary>
        /// The first block of a MIFARE Classic sector: sectors below 32 have four blocks, and the
        /// large sectors of a 4K card (32 and above) sixteen, from block 128.
        /// </summary>
        internal static int FirstBlock(byte sector)
        {
            return sector < 32 ? sector * 4 : 128 + (sector - 32) * 16;
        }
    }
}
