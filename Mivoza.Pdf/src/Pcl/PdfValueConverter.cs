using System;
using System.Globalization;
using System.Text;

namespace Mivoza.Pdf.Pcl
{
    /// <summary>
    /// Conversions between PDF text strings, numbers, hex and dates and their .NET values.
    /// </summary>
    internal static class PdfValueConverter
    {
        /// <summary>
        /// Text as PDF string bytes: ISO 8859-1 when every char fits, else UTF-16BE with its mark.
        /// </summary>
        internal static byte[] TextToBytes(string text)
        {
            if (text == null)
            {
                return null;
            }
            foreach (char c in text)
            {
                if (c > 255)
                {
                    byte[] body = Encoding.BigEndianUnicode.GetBytes(text);
                    byte[] result = new byte[body.Length + 2];
                    result[0] = 0xFE;
                    result[1] = 0xFF;
                    Buffer.BlockCopy(body, 0, result, 2, body.Length);
                    return result;
                }
            }
            return Encoding.Latin1.GetBytes(text);
        }

        /// <summary>
        /// PDF string bytes as text: UTF-16BE when they start with its mark, else ISO 8859-1.
        /// </summary>
        internal static string BytesToText(byte[] data, int offset, int count)
        {
            if (count >= 2 && data[offset] == 0xFE && data[offset + 1] == 0xFF)
            {
                return Encoding.BigEndianUnicode.GetString(data, offset + 2, count - 2);
            }
            return Encoding.Latin1.GetString(data, offset, count);
        }

        internal static string ToHex(byte[] data)
        {
            return Convert.ToHexString(data);
        }

        /// <summary>
        /// Parses a number token such as "12", "-3.5" or ".5"; a malformed token gives 0.
        /// </summary>
        internal static double ParseNumber(byte[] buffer, int offset, int count)
        {
            double value;
            string text = Encoding.Latin1.GetString(buffer, offset, count);
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return value;
            }
            return 0;
        }

        /// <summary>
        /// PDF date "D:YYYYMMDDHHmmSSOHH'mm'" as written in files.
        /// </summary>
        internal static string ToPdfDate(DateTime date)
        {
            TimeSpan offset = date.Kind == DateTimeKind.Utc ? TimeSpan.Zero : TimeZoneInfo.Local.GetUtcOffset(date);
            string sign = offset < TimeSpan.Zero ? "-" : "+";
            offset = offset.Duration();
            return "D:" + date.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture) + sign +
                offset.Hours.ToString("00", CultureInfo.InvariantCulture) + "'" + offset.Minutes.ToString("00", CultureInfo.InvariantCulture) + "'";
        }

        /// <summary>
        /// Reads a PDF date; the missing trailing fields take their lowest value. An unreadable
        /// date gives DateTime.MinValue.
        /// </summary>
        internal static DateTime ParsePdfDate(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return DateTime.MinValue;
            }
            if (text.StartsWith("D:"))
            {
                text = text.Substring(2);
            }
            string digits = "";
            int i = 0;
            while (i < text.Length && char.IsDigit(text[i]) && digits.Length < 14)
            {
                digits += text[i++];
            }
            if (digits.Length < 4)
            {
                return DateTime.MinValue;
            }
            digits = digits + "0101000000".Substring(digits.Length - 4);
            DateTime date;
            if (!DateTime.TryParseExact(digits, "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                return DateTime.MinValue;
            }
            return date;
        }

        /// <summary>
        /// XMP (ISO 8601) date.
        /// </summary>
        internal static string ToXmpDate(DateTime date)
        {
            return date.ToString("yyyy-MM-dd'T'HH:mm:sszzz", CultureInfo.InvariantCulture);
        }
    }
}
