using System.Collections.Generic;
using System.Globalization;

namespace Mivoza.Pdf.Pcl
{
    /// <summary>
    /// The SASLprep (RFC 4013, stringprep RFC 3454) tables that SaslPrep checks a
    /// revision 6 password against, for the UTF-16 code units of the Basic Multilingual Plane.
    /// Unassigned code points and left-to-right characters are taken from this runtime's Unicode
    /// data; the right-to-left ranges are those of table D.1.
    /// </summary>
    internal partial class SaslPrepTables
    {
        static SaslPrepTables()
        {
            // B.1: commonly mapped to nothing.
            MappedToNothing = Chars(0x00AD, 0x034F, 0x1806, 0x180B, 0x180C, 0x180D, 0x200B, 0x200C, 0x200D, 0x2060,
                0xFE00, 0xFE01, 0xFE02, 0xFE03, 0xFE04, 0xFE05, 0xFE06, 0xFE07, 0xFE08, 0xFE09, 0xFE0A, 0xFE0B,
                0xFE0C, 0xFE0D, 0xFE0E, 0xFE0F, 0xFEFF);
            // C.1.2: non-ASCII space characters, mapped to a space and then prohibited.
            NonAsciiSpaces = Chars(0x00A0, 0x1680, 0x2000, 0x2001, 0x2002, 0x2003, 0x2004, 0x2005, 0x2006, 0x2007,
                0x2008, 0x2009, 0x200A, 0x200B, 0x202F, 0x205F, 0x3000);
            // C.2.1 ASCII control characters.
            AsciiControls = Ranges(0x0000, 0x001F, 0x007F, 0x007F);
            // C.2.2 non-ASCII control characters.
            NonAsciiControls = Ranges(0x0080, 0x009F, 0x06DD, 0x06DD, 0x070F, 0x070F, 0x180E, 0x180E, 0x200C, 0x200D,
                0x2028, 0x2029, 0x2060, 0x2063, 0x206A, 0x206F, 0xFEFF, 0xFEFF, 0xFFF9, 0xFFFC);
            // C.3 private use.
            PrivateUse = Ranges(0xE000, 0xF8FF);
            // C.4 non-character code points.
            NonCharacters = Ranges(0xFDD0, 0xFDEF, 0xFFFE, 0xFFFF);
            // C.5 surrogate codes.
            Surrogates = Ranges(0xD800, 0xDFFF);
            // C.6 inappropriate for plain text.
            NotPlainText = Ranges(0xFFF9, 0xFFFD);
            // C.7 inappropriate for canonical representation.
            NotCanonical = Ranges(0x2FF0, 0x2FFB);
            // C.8 change display properties or deprecated.
            DisplayProperties = Ranges(0x0340, 0x0341, 0x200E, 0x200F, 0x202A, 0x202E, 0x206A, 0x206F);
            // D.1 characters with bidirectional property R or AL.
            RightToLeft = Ranges(0x05BE, 0x05BE, 0x05C0, 0x05C0, 0x05C3, 0x05C3, 0x05D0, 0x05EA, 0x05F0, 0x05F4,
                0x061B, 0x061B, 0x061F, 0x061F, 0x0621, 0x063A, 0x0640, 0x064A, 0x066D, 0x066F, 0x0671, 0x06D5,
                0x06DD, 0x06DD, 0x06E5, 0x06E6, 0x06FA, 0x06FE, 0x0700, 0x070D, 0x0710, 0x0710, 0x0712, 0x072C,
                0x0780, 0x07A5, 0x07B1, 0x07B1, 0x200F, 0x200F, 0xFB1D, 0xFB1D, 0xFB1F, 0xFB28, 0xFB2A, 0xFB36,
                0xFB38, 0xFB3C, 0xFB3E, 0xFB3E, 0xFB40, 0xFB41, 0xFB43, 0xFB44, 0xFB46, 0xFBB1, 0xFBD3, 0xFD3D,
                0xFD50, 0xFD8F, 0xFD92, 0xFDC7, 0xFDF0, 0xFDFC, 0xFE70, 0xFE74, 0xFE76, 0xFEFC);

            // A.1 unassigned code points and D.2 left-to-right characters (letters, spacing marks
            // and the like outside the right-to-left ranges), scanned from the Unicode data.
            List<char[]> unassigned = new List<char[]>();
            List<char[]> leftToRight = new List<char[]>();
            int unassignedStart = -1;
            int leftToRightStart = -1;
            for (int c = 0; c <= 0x10000; c++)
            {
                bool isUnassigned = false;
                bool isLeftToRight = false;
                if (c < 0x10000)
                {
                    UnicodeCategory category = CharUnicodeInfo.GetUnicodeCategory((char)c);
                    isUnassigned = category == UnicodeCategory.OtherNotAssigned && (c < 0xFDD0 || c > 0xFDEF) && c < 0xFFFE;
                    isLeftToRight = IsLeftToRightCategory(category) && !InRanges((char)c, RightToLeft);
                }
                unassignedStart = Close(unassigned, unassignedStart, c, isUnassigned);
                leftToRightStart = Close(leftToRight, leftToRightStart, c, isLeftToRight);
            }
            Unassigned = unassigned.ToArray();
            LeftToRight = leftToRight.ToArray();
        }

        private static bool IsLeftToRightCategory(UnicodeCategory category)
        {
            switch (category)
            {
                case UnicodeCategory.UppercaseLetter:
                case UnicodeCategory.LowercaseLetter:
                case UnicodeCategory.TitlecaseLetter:
                case UnicodeCategory.ModifierLetter:
                case UnicodeCategory.OtherLetter:
                case UnicodeCategory.SpacingCombiningMark:
                case UnicodeCategory.LetterNumber:
                    return true;
                default:
                    return false;
            }
        }

        private static int Close(List<char[]> ranges, int start, int c, bool inside)
        {
            if (inside && start < 0)
            {
                return c;
            }
            if (!inside && start >= 0)
            {
                ranges.Add(start == c - 1 ? new[] { (char)start } : new[] { (char)start, (char)(c - 1) });
                return -1;
            }
            return start;
        }

        private static bool InRanges(char c, char[][] ranges)
        {
            foreach (char[] range in ranges)
            {
                if (c >= range[0] && c <= range[range.Length - 1])
                {
                    return true;
                }
            }
            return false;
        }

        private static char[] Chars(params int[] values)
        {
            char[] result = new char[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                result[i] = (char)values[i];
            }
            return result;
        }

        private static char[][] Ranges(params int[] bounds)
        {
            char[][] result = new char[bounds.Length / 2][];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = bounds[2 * i] == bounds[2 * i + 1]
                    ? new[] { (char)bounds[2 * i] }
                    : new[] { (char)bounds[2 * i], (char)bounds[2 * i + 1] };
            }
            return result;
        }
    }
}
