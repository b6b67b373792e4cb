/*
 * Exposes the card identifier as uppercase hexadecimal text, two digits per byte.
 */
namespace CardLibrary.Cards
{
    public class VELDETO6600CardInfo : CardInfo
    {    
        public override string IDString 
        {
            get
            {
                string temp = string.Empty;
                // Only the first idLen bytes are used; bytes 0x0A, 0xFF give "0AFF".
                for(int x = 0; x < idLen; x++)
                {
                    temp += string.Format("{0:X02}", id[x]);
                }
                return temp;
            }
        }
    }
}
