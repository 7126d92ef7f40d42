/*
 * Translates between content-stream operator types and their operator text, in both directions. A
 * static table, filled once by the static constructor, maps each type to its text. OpCode, Write
 * and GetOpCode all read that table. The two GetOperatorType overloads go the other way without
 * the table: they pack the characters or bytes of the operator into an integer and cast it to the
 * enum. Each instance holds one operator type plus an owning container, which only internal code
 * assigns.
 */
using Mivoza.Pdf.Pcl;
using System;
using System.Collections.Generic;
using System.IO;

namespace Mivoza.Pdf.Graphics.Operators
{
    /// <summary>
    /// Defines an operator in page content stream that act as an operand.
    /// </summary>
    public class PdfContentStreamOperator
    {
        /// <summary>
        /// Shared by all instances. After the static constructor has filled it, it is only read, by
        /// OpCode, Write and GetOpCode.
        /// </summary>
        private static Dictionary<PdfContentStreamOperatorType, string> opCodes;
        /// <summary>
        /// Assigned only through the internal Context setter. The constructor never touches it, so
        /// a new operator has a null container.
        /// </summary>
        private PdfContentStreamContainer context;
        /// <summary>
        /// Chooses which table entry OpCode and Write use. It can change after construction through
        /// the public Type setter.
        /// </summary>
        private PdfContentStreamOperatorType operatorType;

        /// <summary>
        /// Initializes a new instance of the PdfContentStreamOperator class with the type of the operator.
        /// </summary>
        /// <param name="type">Type of the operator.</param>
        public PdfContentStreamOperator(PdfContentStreamOperatorType type)
        {
            // Only the type is stored here. Context stays null until internal code assigns it.
            this.operatorType = type;
        }

        /// <summary>
        /// Every enum value used with OpCode, Write or GetOpCode must have an entry
        /// here; missing ones throw KeyNotFoundException.
        /// </summary>
        static PdfContentStreamOperator()
        {
            // Entries are added with the indexer rather than Add, so a repeated key would silently
            // replace the earlier text instead of throwing.
            opCodes = new Dictionary<PdfContentStreamOperatorType, string>();
            opCodes[PdfContentStreamOperatorType.CloseFillNonZeroStroke] = "b";
            opCodes[PdfContentStreamOperatorType.FillNonZeroStroke] = "B";
            opCodes[PdfContentStreamOperatorType.CloseFillEvenOddStroke] = "b*";
            opCodes[PdfContentStreamOperatorType.FillEvenOddStroke] = "B*";
            opCodes[PdfContentStreamOperatorType.BeginMarkedContentPropertyList] = "BDC";
            opCodes[PdfContentStreamOperatorType.BeginImage] = "BI";
            opCodes[PdfContentStreamOperatorType.BeginMarkedContent] = "BMC";
            opCodes[PdfContentStreamOperatorType.BeginText] = "BT";
            opCodes[PdfContentStreamOperatorType.BeginCompatibilitySection] = "BX";
            opCodes[PdfContentStreamOperatorType.CCurveTo] = "c";
            opCodes[PdfContentStreamOperatorType.ConcatenateMatrix] = "cm";
            opCodes[PdfContentStreamOperatorType.SetFillColorSpace] = "cs";
            opCodes[PdfContentStreamOperatorType.SetStrokeColorSpace] = "CS";
            opCodes[PdfContentStreamOperatorType.SetLineDashPattern] = "d";
            opCodes[PdfContentStreamOperatorType.SetType3GlyphWidth] = "d0";
            opCodes[PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox] = "d1";
            opCodes[PdfContentStreamOperatorType.DisplayXObject] = "Do";
            opCodes[PdfContentStreamOperatorType.DefineMarkedContentPropertyList] = "DP";
            opCodes[PdfContentStreamOperatorType.EndImage] = "EI";
            opCodes[PdfContentStreamOperatorType.EndMarkedContent] = "EMC";
            opCodes[PdfContentStreamOperatorType.EndText] = "ET";
            opCodes[PdfContentStreamOperatorType.EndCompatibilitySection] = "EX";
            opCodes[PdfContentStreamOperatorType.FillNonZero] = "f";
            // FillNonZero and FillNonZero2 are separate types with different text, "f" and "F". A
            // round trip through GetOperatorType keeps them apart.
            opCodes[PdfContentStreamOperatorType.FillNonZero2] = "F";
            opCodes[PdfContentStreamOperatorType.FillOddEven] = "f*";
            opCodes[PdfContentStreamOperatorType.SetGrayFill] = "g";
            opCodes[PdfContentStreamOperatorType.SetGrayStroke] = "G";
            opCodes[PdfContentStreamOperatorType.SetGraphicsState] = "gs";
            opCodes[PdfContentStreamOperatorType.CloseSubpath] = "h";
            opCodes[PdfContentStreamOperatorType.SetFlatnessTolerance] = "i";
            opCodes[PdfContentStreamOperatorType.BeginImageData] = "ID";
            opCodes[PdfContentStreamOperatorType.SetLineJoin] = "j";
            opCodes[PdfContentStreamOperatorType.SetLineCap] = "J";
            opCodes[PdfContentStreamOperatorType.SetCmykFill] = "k";
            opCodes[PdfContentStreamOperatorType.SetCmykStroke] = "K";
            opCodes[PdfContentStreamOperatorType.LineTo] = "l";
            opCodes[PdfContentStreamOperatorType.MoveTo] = "m";
            opCodes[PdfContentStreamOperatorType.SetMiterLimit] = "M";
            opCodes[PdfContentStreamOperatorType.DefineMarkedContent] = "MP";
            opCodes[PdfContentStreamOperatorType.EndPath] = "n";
            opCodes[PdfContentStreamOperatorType.SaveGraphicsState] = "q";
            opCodes[PdfContentStreamOperatorType.RestoreGraphicsState] = "Q";
            opCodes[PdfContentStreamOperatorType.Rectangle] = "re";
            opCodes[PdfContentStreamOperatorType.SetRgbFill] = "rg";
            opCodes[PdfContentStreamOperatorType.SetRgbStroke] = "RG";
            opCodes[PdfContentStreamOperatorType.SetRenderingIntent] = "ri";
            opCodes[PdfContentStreamOperatorType.CloseStroke] = "s";
            opCodes[PdfContentStreamOperatorType.Stroke] = "S";
            opCodes[PdfContentStreamOperatorType.SetFillColor] = "sc";
            opCodes[PdfContentStreamOperatorType.SetStrokeColor] = "SC";
            opCodes[PdfContentStreamOperatorType.SetFillColorN] = "scn";
            opCodes[PdfContentStreamOperatorType.SetStrokeColorN] = "SCN";
            opCodes[PdfContentStreamOperatorType.SetShading] = "sh";
            opCodes[PdfContentStreamOperatorType.MoveStartNextTextLine] = "T*";
            opCodes[PdfContentStreamOperatorType.SetCharacterSpacing] = "Tc";
            opCodes[PdfContentStreamOperatorType.MoveTextPosition] = "Td";
            opCodes[PdfContentStreamOperatorType.MoveTextPositionSetLeading] = "TD";
            opCodes[PdfContentStreamOperatorType.SetTextFontAndSize] = "Tf";
            opCodes[PdfContentStreamOperatorType.ShowText] = "Tj";
            opCodes[PdfContentStreamOperatorType.ShowText2] = "TJ";
            opCodes[PdfContentStreamOperatorType.SetTextLeading] = "TL";
            opCodes[PdfContentStreamOperatorType.SetTextMatrix] = "Tm";
            opCodes[PdfContentStreamOperatorType.SetTextRendering] = "Tr";
            opCodes[PdfContentStreamOperatorType.SetTextRise] = "Ts";
            opCodes[PdfContentStreamOperatorType.SetWordSpacing] = "Tw";
            opCodes[PdfContentStreamOperatorType.SetTextHorizontalScaling] = "Tz";
            opCodes[PdfContentStreamOperatorType.VCurveTo] = "v";
            opCodes[PdfContentStreamOperatorType.SetLineWidth] = "w";
            opCodes[PdfContentStreamOperatorType.SetClipNonZero] = "W";
            opCodes[PdfContentStreamOperatorType.SetClipEvenOdd] = "W*";
            opCodes[PdfContentStreamOperatorType.YCurveTo] = "y";
            // The last two codes are single punctuation characters. The double quote is escaped
            // inside the C# string literal.
            opCodes[PdfContentStreamOperatorType.ShowText3] = "'";
            opCodes[PdfContentStreamOperatorType.ShowText4] = "\"";
        }

        /// <summary>
        /// Container for the content stream.
        /// </summary>
        public PdfContentStreamContainer Context
        {
            get { return this.context; }
            // The setter is internal, so public callers can read the owning container but cannot
            // reassign it.
            internal set { this.context = value; }
        }

        /// <summary>
        /// The type of the operator.
        /// </summary>
        public PdfContentStreamOperatorType Type
        {
            get { return this.operatorType; }
            // Changing Type changes the text written by Write. A value with no table entry is
            // accepted here and only fails later, when OpCode or Write looks it up.
            set { this.operatorType = value; }
        }

        /// <summary>
        /// Operator code.
        /// </summary>
        public string OpCode
        {
            // The table is looked up on every read, so the result always follows the current Type.
            get { return PdfContentStreamOperator.opCodes[this.operatorType]; }
        }

        /// <summary>
        /// The base version writes only the operator text, without operands. Being virtual, it can
        /// be overridden by a derived class.
        /// </summary>
        internal virtual void Write(Stream stream)
        {
            // Reads the same table entry as OpCode.
            Pcl.PdfTokenWriter.WriteText(stream, PdfContentStreamOperator.opCodes[this.operatorType]);
        }

        internal static PdfContentStreamOperatorType GetOperatorType(string data)
        {
            // An empty string skips the loop and returns the enum value 0.
            int type = 0;
            int mult = 1;
            // Packs the characters big-endian in base 256, for example "cm" becomes 99*256+109 =
            // 25453. This only matches the enum if its values are encoded the same way. Codes
            // longer than 4 characters overflow int.
            for (int i = data.Length - 1; i >= 0; --i)
            {
                // Characters above 255 make codes overlap, because each one is assumed to fit in a
                // byte.
                type += (data[i] * mult);
                // The multiplier grows from the last character back toward the first. For "BDC":
                // 67*1 + 68*256 + 66*65536 = 4342851.
                mult *= 256;
            }
            // The cast does not validate. Text with no matching operator yields an undefined enum
            // value rather than an exception.
            return (PdfContentStreamOperatorType)type;
        }

        /// <summary>
        /// Static counterpart of OpCode, for callers that hold only a type and no instance.
        /// </summary>
        internal static string GetOpCode(PdfContentStreamOperatorType type)
        {
            return PdfContentStreamOperator.opCodes[type];
        }

        internal static PdfContentStreamOperatorType GetOperatorType(byte[] data, int length)
        {
            // Uses the same packing as the string overload, so the bytes of "Tj" and the string
            // "Tj" both give 84*256 + 106 = 21610.
            int type = 0;
            int mult = 1;
            // length sets how many leading bytes are used, so it must not exceed data.Length. A
            // length of 0 gives type 0.
            for (int i = length - 1; i >= 0; --i)
            {
                // Each element is a byte and so never exceeds 255. The overlap that wide
                // characters cause in the string overload cannot happen here.
                type += (data[i] * mult);
                mult *= 256;
            }
            // As with the string overload, an unknown byte sequence is cast without a check and
            // produces an undefined enum value.
            return (PdfContentStreamOperatorType)type;
        }
    }
}
