/*
 * Event arguments carrying a sector number and a block index, both set once in the constructor and
 * exposed read-only.
 */
using System;

namespace IxreTix.code
{
	public class RequestedShowDataEvent : System.EventArgs
	{

		/// <summary>
		/// Held as a byte, so the sector ranges 0 to 255.
		/// </summary>
		private byte sector;
		private int bloque;

		public RequestedShowDataEvent(byte sector, int bloque)
		{
			this.sector = sector;
			this.bloque = bloque;
		}

		public byte Sector
		{
			get
			{
				return sector;
			}
		}

		public int Bloque
		{
			get
			{
				return bloque;
			}
		}

	}
}
