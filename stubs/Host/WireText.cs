// Part of the native-app stand-in: prints a protobuf payload as its field numbers and values.
using System.Text;

namespace Host
{
    public static class WireText
    {
        public static string Fields(byte[] data)
        {
            if (data == null || data.Length == 0) return "";
            var sb = new StringBuilder();
            int pos = 0;
            try
            {
                while (pos < data.Length)
                {
                    ulong key = Varint(data, ref pos);
                    int field = (int)(key >> 3);
                    switch ((int)(key & 7))
                    {
                        case 0: sb.Append(" " + field + "=" + (long)Varint(data, ref pos)); break;
                        case 1: sb.Append(" " + field + "=" + System.BitConverter.ToDouble(data, pos)); pos += 8; break;
                        case 5: sb.Append(" " + field + "=" + System.BitConverter.ToSingle(data, pos)); pos += 4; break;
                        case 2:
                            int len = (int)Varint(data, ref pos);
                            sb.Append(" " + field + "=" + Bytes(data, pos, len));
                            pos += len;
                            break;
                        default: return sb + " (unreadable)";
                    }
                }
            }
            catch (System.Exception) { sb.Append(" (truncated)"); }
            return sb.ToString();
        }

        static ulong Varint(byte[] data, ref int pos)
        {
            ulong value = 0;
            for (int shift = 0; ; shift += 7)
            {
                byte b = data[pos++];
                value |= (ulong)(b & 0x7f) << shift;
                if (b < 0x80) return value;
            }
        }

        // A printable UTF-8 run is shown as a string, anything else as a nested message or a byte count.
        static string Bytes(byte[] data, int pos, int len)
        {
            string s = Encoding.UTF8.GetString(data, pos, len);
            bool printable = s.IndexOf('\uFFFD') < 0;
            foreach (char c in s) if (char.IsControl(c)) printable = false;
            if (printable) return "\"" + s + "\"";
            byte[] inner = new byte[len];
            System.Array.Copy(data, pos, inner, 0, len);
            string nested = Fields(inner);
            return nested.EndsWith(")") ? "<" + len + " bytes>" : "{" + nested + " }";
        }
    }
}
