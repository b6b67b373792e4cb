/*
 * Renders the card ID as uppercase hex, two digits per byte, reading only the first idLen bytes of
 * id.
 */
namespace CardLibrary.Cards
{
    public class GenericPCSCardInfo : CardInfo
    {
        #region CardInfo Members

        public override string IDString
        {
            get
            {
                string s = "";
                for (int i = 0; i < idLen; i++)
                    s += string.Format("{0:X02}", id[i]);

                return s;
            }
        }

        #endregion
    }
}
