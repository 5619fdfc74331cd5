// Stand-in for Unity's UnityEngine.Texture2D: size from LoadImage's PNG/JPEG header, and EncodeToPNG writing a real PNG (the loaded PNG itself, or blank pixels).
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Texture2D : Texture
    {
        byte[] png;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        /// <summary>
        /// The mipmap argument is ignored here and no mip chain is made; in Unity, passing true
        /// gives the texture mipmaps.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            this.format = format;
        }

        public TextureFormat format { get; private set; }

        /// <summary>
        /// Only the PNG or JPEG header is read, for the size, and no pixels are decoded, so a file
        /// with a damaged body still loads here; Unity decodes the whole image into the texture's
        /// pixels.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || !(ReadPngSize(data, out int w, out int h) || ReadJpegSize(data, out w, out h))) return false;
            width = w;
            height = h;
            png = data[0] == 0x89 ? (byte[])data.Clone() : null;
            format = png != null ? TextureFormat.RGBA32 : TextureFormat.RGB24;
            return true;
        }

        static int BE32(byte[] d, int i) => (d[i] << 24) | (d[i + 1] << 16) | (d[i + 2] << 8) | d[i + 3];

        static bool ReadPngSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            byte[] sig = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
            if (d.Length < 24) return false;
            for (int i = 0; i < 8; i++) if (d[i] != sig[i]) return false;
            if (d[12] != 'I' || d[13] != 'H' || d[14] != 'D' || d[15] != 'R') return false;
            w = BE32(d, 16);
            h = BE32(d, 20);
            return w > 0 && h > 0;
        }

        static bool ReadJpegSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8) return false;
            int i = 2;
            while (i + 3 < d.Length)
            {
                if (d[i] != 0xFF) return false;
                byte m = d[i + 1];
                if (m == 0xFF) { i++; continue; }
                if (m == 0xD8 || m == 0x01 || (m >= 0xD0 && m <= 0xD7)) { i += 2; continue; }
                int len = (d[i + 2] << 8) | d[i + 3];
                bool sof = m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC;
                if (sof)
                {
                    if (i + 8 >= d.Length) return false;
                    h = (d[i + 5] << 8) | d[i + 6];
                    w = (d[i + 7] << 8) | d[i + 8];
                    return w > 0 && h > 0;
                }
                i += 2 + len;
            }
            return false;
        }

        /// <summary>
        /// This does nothing because the stub keeps no pixel data; in Unity, Apply uploads the
        /// changed pixels to the GPU.
        /// </summary>
        public void Apply() { }

        // Nothing is rendered here, so there are no screen pixels to copy.
        public void ReadPixels(Rect source, int destX, int destY) { png = null; }

        /// <summary>
        /// If the texture was loaded from a PNG, those bytes come back unchanged. Otherwise the
        /// result is a PNG of the texture's size whose bytes are all zero, which is transparent
        /// black for RGBA32 and black for RGB24. Unity instead encodes the texture's actual pixels,
        /// including those decoded from a JPEG or copied by ReadPixels.
        /// </summary>
        public byte[] EncodeToPNG()
        {
            if (png != null) return (byte[])png.Clone();
            bool rgb = format == TextureFormat.RGB24;
            int bpp = rgb ? 3 : 4, stride = width * bpp + 1;
            var ms = new MemoryStream();
            ms.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            var ihdr = new byte[13];
            PutBE32(ihdr, 0, width);
            PutBE32(ihdr, 4, height);
            ihdr[8] = 8;
            ihdr[9] = (byte)(rgb ? 2 : 6);
            Chunk(ms, "IHDR", ihdr);

            var z = new MemoryStream();
            z.WriteByte(0x78);
            z.WriteByte(0x9C);
            uint a = 1, b = 0;
            var row = new byte[stride];
            using (var deflate = new DeflateStream(z, CompressionMode.Compress, true))
                for (int y = 0; y < height; y++)
                {
                    deflate.Write(row, 0, stride);
                    for (int i = 0; i < stride; i++) { a = (a + row[i]) % 65521; b = (b + a) % 65521; }
                }
            var adler = new byte[4];
            PutBE32(adler, 0, (int)((b << 16) | a));
            z.Write(adler, 0, 4);
            Chunk(ms, "IDAT", z.ToArray());
            Chunk(ms, "IEND", new byte[0]);
            return ms.ToArray();
        }

        static void PutBE32(byte[] d, int i, int v) { d[i] = (byte)(v >> 24); d[i + 1] = (byte)(v >> 16); d[i + 2] = (byte)(v >> 8); d[i + 3] = (byte)v; }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            PutBE32(head, 0, data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            uint crc = Crc32.Update(Crc32.Update(0xFFFFFFFFu, head, 4, 4), data, 0, data.Length) ^ 0xFFFFFFFFu;
            var c = new byte[4];
            PutBE32(c, 0, (int)crc);
            s.Write(c, 0, 4);
        }
    }

    // The CRC-32 used by PNG chunks (and by Animator.StringToHash).
    static class Crc32
    {
        static readonly uint[] table = Make();

        static uint[] Make()
        {
            var t = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                t[n] = c;
            }
            return t;
        }

        public static uint Update(uint crc, byte[] data, int offset, int count)
        {
            for (int i = offset; i < offset + count; i++) crc = table[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
            return crc;
        }

        public static uint Compute(byte[] data) => Update(0xFFFFFFFFu, data, 0, data.Length) ^ 0xFFFFFFFFu;
    }
}
