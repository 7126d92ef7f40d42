using System.Globalization;
using System.Text;

namespace Mivoza.Pdf.Pcl
{
    /// <summary>
    /// Helpers for PDF names and byte scanning: #xx escapes in names, white space, pattern search.
    /// </summary>
    internal static class PdfSyntaxHelper
    {
        /// <summary>
        /// Escapes the characters a name cannot hold as #xx; with skipSlash the leading '/' is
        /// kept as written.
        /// </summary>
        internal static string EscapeName(string name, bool skipSlash)
        {
            if (name == null)
            {
                return null;
            }
            StringBuilder sb = new StringBuilder(name.Length);
            for (int i = 0; i < name.Length; i++)
            {
                char c = name[i];
                if (skipSlash && i == 0 && c == '/')
                {
                    sb.Append(c);
                }
                else if (c < 33 || c > 126 || "#/()<>[]{}%".IndexOf(c) >= 0)
                {
                    foreach (byte b in Encoding.UTF8.GetBytes(c.ToString()))
                    {
                        sb.Append('#').Append(b.ToString("X2", CultureInfo.InvariantCulture));
                    }
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        internal static string EscapeName(string name)
        {
            return EscapeName(name, false);
        }

        /// <summary>
        /// Turns #xx escapes back into characters.
        /// </summary>
        internal static string UnescapeName(string name)
        {
            if (name == null || name.IndexOf('#') < 0)
            {
                return name;
            }
            StringBuilder sb = new StringBuilder(name.Length);
            for (int i = 0; i < name.Length; i++)
            {
                int value;
                if (name[i] == '#' && i + 2 < name.Length + 0 && int.TryParse(name.Substring(i + 1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
                {
                    sb.Append((char)value);
                    i += 2;
                }
                else
                {
                    sb.Append(name[i]);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// True for the PDF white-space bytes.
        /// </summary>
        internal static bool IsWhiteSpace(int b)
        {
            return b == 0 || b == 9 || b == 10 || b == 12 || b == 13 || b == 32;
        }

        /// <summary>
        /// Index of the first occurrence of pattern in buffer from start, or -1.
        /// </summary>
        internal static int IndexOf(byte[] buffer, int start, byte[] pattern)
        {
            for (int i = start; i <= buffer.Length - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && buffer[i + j] == pattern[j])
                {
                    j++;
                }
                if (j == pattern.Length)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
