/*
 * Maps casmcard result codes to English messages: the constants name the codes a call can return,
 * and returnErrorStr turns any of them into text.
 */
namespace CV2200Library
{
	/// <summary>
	/// Result codes of the casmcard calls, the ones of winscard.h, and their text.
	/// </summary>
	public class ERRORS
	{
		/// <summary>
		/// Success is the only zero code; each of the others carries the 0x8010 prefix of the
		/// winscard.h codes.
		/// </summary>
		public const uint SCARD_S_SUCCESS = 0x00000000;
		public const uint SCARD_E_INVALID_HANDLE = 0x80100003;
		public const uint SCARD_E_INVALID_PARAMETER = 0x80100004;
		public const uint SCARD_E_UNKNOWN_READER = 0x80100009;
		public const uint SCARD_W_REMOVED_CARD = 0x80100069;
		public const uint SCARD_W_SECURITY_VIOLATION = 0x8010006A;

		public static string returnErrorStr(uint code)
		{
			switch (code)
			{
				case SCARD_S_SUCCESS: return "No error was encountered.";
				case SCARD_E_INVALID_HANDLE: return "The supplied handle was invalid.";
				case SCARD_E_INVALID_PARAMETER: return "One or more of the supplied parameters could not be properly interpreted.";
				case SCARD_E_UNKNOWN_READER: return "The specified reader name is not recognized.";
				case SCARD_W_REMOVED_CARD: return "The smart card has been removed, so that further communication is not possible.";
				case SCARD_W_SECURITY_VIOLATION: return "Access was denied because of a security violation.";
				// Any code not listed, for example 0x80100001, still gets a message that carries
				// the code as eight upper-case hex digits: "Unknown error 0x80100001".
				default: return string.Format("Unknown error 0x{0:X8}", code);
			}
		}
	}
}
