/*
 * Extension helpers for strings and for turning float arrays into raw bytes and back. The two
 * array methods are inverses: one writes each float as four bytes through BitConverter, and the
 * other reads them back four at a time, both in the machine's native byte order.
 */
using System;
using System.IO;

namespace Assets.Common.Ultilities
{
    public static class ExtensionMethods
    {
        public static bool IsEmpty(this String str)
        {
            // A string of only whitespace is not empty here; only null or length zero counts.
            return str == null || str.Length <= 0;
        }

        public static String NoneNullString(this string str)
        {
            return str != null ? str : string.Empty;
        }

        public static byte[] GetByteDatasFromFloatDatas(this float[] data)
        {
            byte[] returnByteArray;
            using (MemoryStream memStream = new MemoryStream())
            {
                foreach (float t in data)
                {
                    byte[] temparr = BitConverter.GetBytes(t);
                    memStream.Write(temparr, 0, temparr.Length);
                }
                returnByteArray = memStream.ToArray();
            }
            return returnByteArray;
        }

        public static float[] GetFloatDatasFromByteDatas(this byte[] data)
        {
            if (data == null) return null;
            int count = data.Length;
            // A trailing partial float makes the whole input fail. For example, 12 bytes give 3
            // floats, but 10 bytes give null.
            if (count % 4 != 0) return null;
            int size = count / 4;

            using (MemoryStream memStream = new MemoryStream())
            {
                byte[] readTemp = new byte[4];
                float[] returnFloatArray = new float[size];
                memStream.Write(data, 0, data.Length);
                memStream.Seek(0, SeekOrigin.Begin);
                for (int i = 0; i < size; i++)
                {
                    memStream.Read(readTemp, 0, 4);
                    returnFloatArray[i] = BitConverter.ToSingle(readTemp, 0);
                }
                return returnFloatArray;
            }
        }
    }
}
