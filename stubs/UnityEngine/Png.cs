// Stand-in for the Unity engine: the PNG codec behind ImageConversion (EncodeToPNG, LoadImage). Writes
// 8-bit RGB or RGBA with filter 0; reads 8-bit RGB and RGBA, non-interlaced, with all five filters.
// Pixels are given and returned row by row from the bottom, as Unity's textures hold them.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    internal static class Png
    {
        private static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
        private static uint[] crcTable;

        #region write

        internal static byte[] Encode(int width, int height, Color32[] pixels, bool alpha)
        {
            int channels = alpha ? 4 : 3;
            int stride = width * channels + 1;
            byte[] raw = new byte[stride * height];
            for (int row = 0; row < height; row++)
            {
                int at = row * stride + 1;
                int source = (height - 1 - row) * width;
                for (int x = 0; x < width; x++)
                {
                    Color32 pixel = pixels[source + x];
                    raw[at++] = pixel.r;
                    raw[at++] = pixel.g;
                    raw[at++] = pixel.b;
                    if (alpha)
                    {
                        raw[at++] = pixel.a;
                    }
                }
            }
            MemoryStream compressed = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true))
            {
                zlib.Write(raw, 0, raw.Length);
            }
            byte[] header = new byte[13];
            WriteBigEndian(header, 0, (uint)width);
            WriteBigEndian(header, 4, (uint)height);
            header[8] = 8;
            header[9] = (byte)(alpha ? 6 : 2);
            MemoryStream file = new MemoryStream();
            file.Write(Signature, 0, Signature.Length);
            WriteChunk(file, "IHDR", header);
            WriteChunk(file, "IDAT", compressed.ToArray());
            WriteChunk(file, "IEND", new byte[0]);
            return file.ToArray();
        }

        private static void WriteChunk(Stream stream, string type, byte[] data)
        {
            byte[] chunk = new byte[data.Length + 12];
            WriteBigEndian(chunk, 0, (uint)data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, chunk, 4);
            data.CopyTo(chunk, 8);
            WriteBigEndian(chunk, data.Length + 8, Crc(chunk, 4, data.Length + 4));
            stream.Write(chunk, 0, chunk.Length);
        }

        private static void WriteBigEndian(byte[] buffer, int at, uint value)
        {
            buffer[at] = (byte)(value >> 24);
            buffer[at + 1] = (byte)(value >> 16);
            buffer[at + 2] = (byte)(value >> 8);
            buffer[at + 3] = (byte)value;
        }

        private static uint Crc(byte[] buffer, int start, int count)
        {
            if (crcTable == null)
            {
                uint[] table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++)
                    {
                        c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    }
                    table[n] = c;
                }
                crcTable = table;
            }
            uint crc = 0xFFFFFFFFu;
            for (int i = start; i < start + count; i++)
            {
                crc = crcTable[(crc ^ buffer[i]) & 0xFF] ^ (crc >> 8);
            }
            return crc ^ 0xFFFFFFFFu;
        }

        #endregion write

        #region read

        /// <summary>
        /// The pixels of a PNG file, or null if it is not one this reader takes.
        /// </summary>
        internal static Color32[] Decode(byte[] data, out int width, out int height)
        {
            width = 0;
            height = 0;
            try
            {
                return DecodeOrThrow(data, out width, out height);
            }
            catch (Exception exception) when (exception is IOException || exception is IndexOutOfRangeException || exception is ArgumentException || exception is OverflowException)
            {
                return null;
            }
        }

        private static Color32[] DecodeOrThrow(byte[] data, out int width, out int height)
        {
            width = 0;
            height = 0;
            if (data == null || data.Length < Signature.Length || !data.AsSpan(0, Signature.Length).SequenceEqual(Signature))
            {
                return null;
            }
            int channels = 0;
            MemoryStream idat = new MemoryStream();
            int at = Signature.Length;
            while (at + 8 <= data.Length)
            {
                int length = checked((int)ReadBigEndian(data, at));
                string type = Encoding.ASCII.GetString(data, at + 4, 4);
                int body = at + 8;
                if (type == "IHDR")
                {
                    width = checked((int)ReadBigEndian(data, body));
                    height = checked((int)ReadBigEndian(data, body + 4));
                    byte colourType = data[body + 9];
                    // Anything but 8-bit RGB or RGBA without interlacing gives null in this stub,
                    // while Unity's LoadImage also reads grayscale, paletted and interlaced PNGs.
                    if (data[body + 8] != 8 || (colourType != 2 && colourType != 6) || data[body + 12] != 0)
                    {
                        return null;
                    }
                    channels = colourType == 6 ? 4 : 3;
                }
                else if (type == "IDAT")
                {
                    idat.Write(data, body, length);
                }
                else if (type == "IEND")
                {
                    break;
                }
                at = body + length + 4;
            }
            if (channels == 0)
            {
                return null;
            }
            int stride = width * channels;
            byte[] raw = new byte[(stride + 1) * height];
            idat.Position = 0;
            using (ZLibStream zlib = new ZLibStream(idat, CompressionMode.Decompress))
            {
                zlib.ReadExactly(raw, 0, raw.Length);
            }
            Unfilter(raw, stride, height, channels);
            Color32[] pixels = new Color32[width * height];
            for (int row = 0; row < height; row++)
            {
                int from = row * (stride + 1) + 1;
                int target = (height - 1 - row) * width;
                for (int x = 0; x < width; x++)
                {
                    int p = from + x * channels;
                    pixels[target + x] = new Color32(raw[p], raw[p + 1], raw[p + 2], channels == 4 ? raw[p + 3] : (byte)255);
                }
            }
            return pixels;
        }

        /// <summary>
        /// Undoes each row's filter (none, sub, up, average, Paeth) in place.
        /// </summary>
        private static void Unfilter(byte[] raw, int stride, int height, int bytesPerPixel)
        {
            for (int row = 0; row < height; row++)
            {
                int start = row * (stride + 1);
                byte filter = raw[start];
                int line = start + 1;
                int previous = line - (stride + 1);
                for (int i = 0; i < stride; i++)
                {
                    int left = i >= bytesPerPixel ? raw[line + i - bytesPerPixel] : 0;
                    int up = row > 0 ? raw[previous + i] : 0;
                    int upLeft = row > 0 && i >= bytesPerPixel ? raw[previous + i - bytesPerPixel] : 0;
                    int predicted;
                    switch (filter)
                    {
                        case 0: predicted = 0; break;
                        case 1: predicted = left; break;
                        case 2: predicted = up; break;
                        case 3: predicted = (left + up) / 2; break;
                        case 4: predicted = Paeth(left, up, upLeft); break;
                        default: throw new InvalidDataException("Unknown PNG filter " + filter);
                    }
                    raw[line + i] = (byte)(raw[line + i] + predicted);
                }
            }
        }

        private static int Paeth(int a, int b, int c)
        {
            int p = a + b - c;
            int pa = Math.Abs(p - a);
            int pb = Math.Abs(p - b);
            int pc = Math.Abs(p - c);
            if (pa <= pb && pa <= pc)
            {
                return a;
            }
            return pb <= pc ? b : c;
        }

        private static uint ReadBigEndian(byte[] buffer, int at)
        {
            return (uint)(buffer[at] << 24 | buffer[at + 1] << 16 | buffer[at + 2] << 8 | buffer[at + 3]);
        }

        #endregion read
    }
}
