using System.IO;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// MD5 digests as 32 lower-case hex digits, the form of the md5 strings in the dress-up list.
/// </summary>
public static class SWCryptUtil
{
    public static string Md5String(string str)
    {
        return MD5Bytes(Encoding.UTF8.GetBytes(str));
    }

    /// <summary>
    /// A missing file gives an empty string, which matches no md5.
    /// </summary>
    public static string Md5File(string path)
    {
        if (!File.Exists(path))
        {
            return string.Empty;
        }
        using (FileStream stream = File.OpenRead(path))
        using (MD5 md5 = MD5.Create())
        {
            return toHex(md5.ComputeHash(stream));
        }
    }

    public static string MD5Bytes(byte[] data)
    {
        using (MD5 md5 = MD5.Create())
        {
            return toHex(md5.ComputeHash(data));
        }
    }

    private static string toHex(byte[] hash)
    {
        StringBuilder sb = new StringBuilder(hash.Length * 2);
        foreach (byte b in hash)
        {
            sb.Append(b.ToString("x2"));
        }
        return sb.ToString();
    }
}
