using System;

namespace CardLibrary.Cards
{
    /// <summary>
    /// Represents all the information of a card including Type, Identification number and UI field.
    /// </summary>
    public class VELDETO4200CardInfo : VELDETO2200CardInfo
    {
        public override string IDString
        {
            get
            {
                // Uppercase hex, two digits per byte, for the first idLen bytes; for example 04 A1
                // gives "04A1".
                string str = string.Empty;
                for (int i = 0; i < idLen; i++)
                {
                    str += string.Format("{0:X02}", id[i]);
                }
                return str;
            }
        }
    }
}
