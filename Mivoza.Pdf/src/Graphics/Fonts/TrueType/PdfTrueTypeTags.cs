/*
 * Font table and format tags held as 32-bit values, each packing four tag bytes with the first in
 * the high byte; EditorBrowsable(Never) keeps the type out of IDE completion lists.
 */
using System.ComponentModel;

namespace Mivoza.Pdf.Graphics.Fonts.TrueType
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum PdfTrueTypeTags
    {
        Ttcf = 0x74746366,
        Otto = 0x4f54544f,
        True = 0x74727565,
        Typ1 = 0x74797031,
        Head = 0x68656164,
        Maxp = 0x6d617870,
        Cmap = 0x636d6170,
        Name = 0x6e616d65,
        Post = 0x706f7374,
        Hhea = 0x68686561,
        Hmtx = 0x686d7478,
        Os2 = 0x4f532f32,
        Loca = 0x6c6f6361,
        Glyf = 0x676c7966,
        Cff = 0x43464620,
    }
}
