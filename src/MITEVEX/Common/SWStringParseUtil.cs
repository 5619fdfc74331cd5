/*
 * Converts between byte arrays and hex strings, using two characters per byte.
 */
using System;
using System.Text;

namespace MITEVEX.Common
{
	public class  SWStringParseUtil
	{
		public SWStringParseUtil()
		{
		}

		public static string TransBytesToHexString(byte[] rawData)
		{
			if (rawData == null || rawData.Length <= 0)
			{
				return string.Empty;
			}
			StringBuilder sBuilder = new StringBuilder();  

			for (int i = 0; i < rawData.Length; i++)  
			{  
				// "x2" pads each byte to two lowercase digits, so byte 10 becomes "0a" and {10,
				// 255} gives "0aff".
				sBuilder.Append(rawData[i].ToString("x2"));  
			}  
			return sBuilder.ToString();  
		}

		public static byte[] TransHexStringToBytes(string dataStr)
		{
			// Null, empty or odd-length input returns null; "0aff" yields {10, 255}.
			if (dataStr == null || dataStr.Length <= 0 || dataStr.Length % 2 != 0)
			{
				return null;
			}

			byte[] byteBuf = new byte[dataStr.Length/2];

			int byteBufLen = 0;  

			for (int i = 0; i < dataStr.Length; i+=2)  
			{  
				string byteStr = dataStr.Substring(i,2);

				// A pair that is not hex makes this throw FormatException, and nothing here
				// catches it.
				int intValue = Convert.ToInt32(byteStr, 16);  
				byteBuf[byteBufLen] = (byte)intValue;
				byteBufLen += 1;
			}  
			return byteBuf; 
		}
	}
}
