using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Dalmemex.SMS.ZALLADEX.vCalToPDU
{
	/// <summary>
	/// Makes the user data of the binary SMS that carry a vCard or vCalendar: 8-bit data addressed
	/// to the phone's vCard (9204) or vCalendar (9205) port, in concatenated parts when it doesn't
	/// fit one SMS of 140 bytes.
	/// </summary>
	public class vCalConvert
	{
		private const int MaxUserData = 140;
		private static byte _reference = 0;
		private List<byte[]> _parts = new List<byte[]>();

		/// <summary>
		/// Splits the card or calendar into the user data of its SMS: each starts with the header
		/// length, the port element (05 04 dest src) and, when there are several, the concatenation
		/// element (00 03 reference total number).
		/// </summary>
		public void CreateCalendar(string sText)
		{
			byte[] data = Encoding.UTF8.GetBytes(sText);
			int iPort = sText.TrimStart().StartsWith("BEGIN:VCARD", StringComparison.OrdinalIgnoreCase) ? 9204 : 9205;
			byte[] portElement = { 0x05, 0x04, (byte)(iPort >> 8), (byte)iPort, (byte)(iPort >> 8), (byte)iPort };
			int iSingle = MaxUserData - 1 - portElement.Length;
			int iChunk = iSingle - 5;
			int iTotal = data.Length <= iSingle ? 1 : (data.Length + iChunk - 1) / iChunk;
			byte reference = ++_reference;

			_parts.Clear();
			for(int i = 0; i < iTotal; i++)
			{
				List<byte> part = new List<byte>();
				part.Add((byte)(portElement.Length + (iTotal > 1 ? 5 : 0)));
				part.AddRange(portElement);
				if(iTotal > 1)
					part.AddRange(new byte[] { 0x00, 0x03, reference, (byte)iTotal, (byte)(i + 1) });
				part.AddRange(data.Skip(i * iChunk).Take(iTotal > 1 ? iChunk : iSingle));
				_parts.Add(part.ToArray());
			}
		}

		/// <summary>
		/// The number of SMS the last CreateCalendar made.
		/// </summary>
		public int GetCount()
		{
			return _parts.Count;
		}
	}
}
