/*
 * PDF content stream operators, each value packing the operator's character bytes into an int.
 * Operators that differ only in letter case get different values, as with FillNonZeroStroke and
 * CloseFillNonZeroStroke, so matching on these values is case-sensitive.
 */
namespace Mivoza.Pdf.Graphics.Operators
{
    public enum PdfContentStreamOperatorType
    {
        /// <summary>
        /// Single-byte operators use the byte itself as the value; leading zeros, as in 0x0062, add
        /// nothing.
        /// </summary>
        CloseFillNonZeroStroke = 0x0062,
        FillNonZeroStroke = 0x0042,
        /// <summary>
        /// Two-byte operators shift the first byte left by 8 and OR in the second, e.g. BeginText
        /// is (0x42 &lt;&lt; 8) | 0x54 = 0x4254 = 16980.
        /// </summary>
        CloseFillEvenOddStroke = (0x62 << 8) | 0x2A,
        FillEvenOddStroke = (0x42 << 8) | 0x2A,
        /// <summary>
        /// Three-byte operators put the first byte at bits 16 to 23: 0x42 &lt;&lt; 16 = 4325376,
        /// plus 0x44 &lt;&lt; 8 = 17408, plus 0x43 gives 4342851.
        /// </summary>
        BeginMarkedContentPropertyList = (0x42 << 16) | (0x44 << 8) | 0x43,
        BeginImage = (0x42 << 8) | 0x49,
        BeginMarkedContent = (0x42 << 16) | (0x4D << 8) | 0x43,
        BeginText = (0x42 << 8) | 0x54,
        BeginCompatibilitySection = (0x42 << 8) | 0x58,
        CCurveTo = 0x0063,
        ConcatenateMatrix = (0x63 << 8) | 0x6d,
        SetFillColorSpace = (0x63 << 8) | 0x73,
        SetStrokeColorSpace = (0x43 << 8) | 0x53,
        SetLineDashPattern = 0x0064,
        SetType3GlyphWidth = (0x64 << 8) | 0x30,
        SetType3GlyphWidthAndBoundingBox = (0x64 << 8) | 0x31,
        DisplayXObject = (0x44 << 8) | 0x6F,
        DefineMarkedContentPropertyList = (0x44 << 8) | 0x50,
        EndImage = (0x45 << 8) | 0x49,
        EndMarkedContent = (0x45 << 16) | (0x4D << 8) | 0x43,
        EndText = (0x45 << 8) | 0x54,
        EndCompatibilitySection = (0x45 << 8) | 0x58,
        FillNonZero = 0x0066,
        FillNonZero2 = 0x0046,
        FillOddEven = (0x66 << 8) | 0x2A,
        SetGrayFill = 0x0067,
        SetGrayStroke = 0x0047,
        SetGraphicsState = (0x67 << 8) | 0x73,
        CloseSubpath = 0x0068,
        SetFlatnessTolerance = 0x0069,
        BeginImageData = (0x49 << 8) | 0x44,
        SetLineJoin = 0x006A,
        SetLineCap = 0x004A,
        SetCmykFill = 0x006B,
        SetCmykStroke = 0x004B,
        LineTo = 0x006C,
        MoveTo = 0x006D,
        SetMiterLimit = 0x004D,
        DefineMarkedContent = (0x4D << 8) | 0x50,
        EndPath = 0x006E,
        SaveGraphicsState = 0x0071,
        RestoreGraphicsState = 0x0051,
        Rectangle = (0x72 << 8) | 0x65,
        SetRgbFill = (0x72 << 8) | 0x67,
        SetRgbStroke = (0x52 << 8) | 0x47,
        SetRenderingIntent = (0x72 << 8) | 0x69,
        CloseStroke = 0x0073,
        Stroke = 0x0053,
        SetFillColor = (0x73 << 8) | 0x63,
        SetStrokeColor = (0x53 << 8) | 0x43,
        SetFillColorN = (0x73 << 16) | (0x63 << 8) | 0x6E,
        SetStrokeColorN = (0x53 << 16) | (0x43 << 8) | 0x4E,
        SetShading = (0x73 << 8) | 0x68,
        MoveStartNextTextLine = (0x54 << 8) | 0x2A,
        SetCharacterSpacing = (0x54 << 8) | 0x63,
        MoveTextPosition = (0x54 << 8) | 0x64,
        MoveTextPositionSetLeading = (0x54 << 8) | 0x44,
        SetTextFontAndSize = (0x54 << 8) | 0x66,
        ShowText = (0x54 << 8) | 0x6a,
        ShowText2 = (0x54 << 8) | 0x4a,
        SetTextLeading = (0x54 << 8) | 0x4c,
        SetTextMatrix = (0x54 << 8) | 0x6D,
        SetTextRendering = (0x54 << 8) | 0x72,
        SetTextRise = (0x54 << 8) | 0x73,
        SetWordSpacing = (0x54 << 8) | 0x77,
        SetTextHorizontalScaling = (0x54 << 8) | 0x7A,
        VCurveTo = 0x0076,
        SetLineWidth = 0x0077,
        SetClipNonZero = 0x0057,
        SetClipEvenOdd = (0x57 << 8) | 0x2A,
        /// <summary>
        /// 0x079 equals 0x79; a new member needs a value distinct from every other one, or its name
        /// becomes an alias of the existing member.
        /// </summary>
        YCurveTo = 0x079,
        ShowText3 = 0x27,
        ShowText4 = 0x22,
    }
}
