using System.Globalization;
using System.IO;
using System.Text;

namespace Mivoza.Pdf.Pcl
{
    /// <summary>
    /// Writes PDF tokens (text, numbers, colours, the file header) to a stream.
    /// </summary>
    internal static class PdfTokenWriter
    {
        internal static void WriteText(Stream stream, string text)
        {
            byte[] bytes = Encoding.Latin1.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Writes each integer followed by a space.
        /// </summary>
        internal static void WriteIntegers(Stream stream, params long[] values)
        {
            for (int i = 0; i < values.Length; i++)
            {
                WriteText(stream, values[i].ToString(CultureInfo.InvariantCulture) + " ");
            }
        }

        /// <summary>
        /// Writes each number followed by a space.
        /// </summary>
        internal static void WriteNumbers(Stream stream, params double[] values)
        {
            WriteNumbers(stream, values, 0, values.Length);
        }

        internal static void WriteNumbers(Stream stream, double[] values, int offset, int count)
        {
            for (int i = offset; i < offset + count; i++)
            {
                WriteText(stream, FormatNumber(values[i]) + " ");
            }
        }

        /// <summary>
        /// Writes a device colour: 1 component is gray (G/g), 3 are RGB (RG/rg), 4 are CMYK (K/k).
        /// </summary>
        internal static void WriteDeviceColor(Stream stream, double[] values, int offset, int count, bool stroke)
        {
            WriteNumbers(stream, values, offset, count);
            string op;
            switch (count)
            {
                case 1:
                    op = "g";
                    break;
                case 4:
                    op = "k";
                    break;
                default:
                    op = "rg";
                    break;
            }
            WriteText(stream, (stroke ? op.ToUpperInvariant() : op) + "\n");
        }

        /// <summary>
        /// Writes the file header for the given version ("1.4"), with a binary comment line.
        /// </summary>
        internal static void WriteHeader(Stream stream, string version)
        {
            WriteText(stream, "%PDF-" + version + "\n");
            byte[] binary = new byte[] { 37, 226, 227, 207, 211, 10 };
            stream.Write(binary, 0, binary.Length);
        }

        internal static string FormatNumber(double value)
        {
            string text = value.ToString("0.#####", CultureInfo.InvariantCulture);
            return text == "-0" ? "0" : text;
        }
    }
}
