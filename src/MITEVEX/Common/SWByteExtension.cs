/*
 * Compares two byte arrays by value: both null counts as equal, one null or a length mismatch
 * counts as unequal, and otherwise the first byte that differs ends the scan.
 */
namespace MITEVEX.Common
{
    /// <summary>
    /// 适用于字节样例
    /// </summary>
    class SWByteExtension
    {
        public SWByteExtension() { }

        public static bool ByteEquals(byte[] b1, byte[] b2)
        {
            if (b1 == null && b2 == null)
                return true;

            if (b1 == null || b2 == null)
                return false;

            if (b1.Length != b2.Length)
                return false;

            for (int i = 0; i < b1.Length; i++)
            {
                if (b1[i] != b2[i])
                    return false;
            }

            return true;
        }
    }
}
