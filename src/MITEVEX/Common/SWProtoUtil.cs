/*
 * Wraps protobuf-net to turn an object into a byte array and back. Both directions log any
 * exception and return null instead of throwing.
 */
using System;
using System.IO;
using ProtoBuf;

namespace MITEVEX.Common
{
	public class SWProtoUtil
	{
		public SWProtoUtil ()
		{
		}

	    public static byte[] Serialize<T> (T instance)
		{
			try {
				MemoryStream memoryStream = new MemoryStream ();
				Serializer.Serialize<T> (memoryStream, instance);

				// Serialize leaves the stream position at the end, so without rewinding here Read
				// would copy nothing.
				memoryStream.Seek (0L, SeekOrigin.Begin);
				byte[] array = new byte[memoryStream.Length];
				memoryStream.Read (array, 0, (int)memoryStream.Length);

			    return array;
			} catch (Exception e){
				SWLogUtil.Error ("Serialize " + typeof(T).ToString () + " error: " + e.Message);
				return null;
			}
		}

		public static T Deserialize<T> (byte[] data) where T : class
		{
			// Null or zero-length input returns null without calling the serializer.
			if (data == null || data.Length <= 0) {
				return null;
			}

			try {
				MemoryStream memoryStream = new MemoryStream (data);
				return Serializer.Deserialize<T> (memoryStream);
			} catch (Exception e) {
				SWLogUtil.Error ("Deserialize " + typeof(T).ToString () + " error:" + e.Message);
				return null;
			}
		}
	}
}
