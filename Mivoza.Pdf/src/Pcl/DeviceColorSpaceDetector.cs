using Mivoza.Pdf.Content;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Operators;
using System.Collections.Generic;

namespace Mivoza.Pdf.Pcl
{
    // This class is used to determine which device colorspaces are used in page and subsequently
    // to determine whether it is possible to generate PDF/X-1a compliant files.
    internal class DeviceColorSpaceDetector : PdfContentParser
    {
        /// <summary>
        /// The flags only move from false to true; once a color space is seen it stays reported for
        /// the rest of the parse.
        /// </summary>
        bool usesRgb;
        bool usesCmyk;
        bool usesGray;

        internal DeviceColorSpaceDetector()
        {
        }

        internal bool UsesRgb
        {
            get
            {
                return usesRgb;
            }
        }

        internal bool UsesCmyk
        {
            get
            {
                return usesCmyk;
            }
        }

        internal bool UsesGray
        {
            get
            {
                return usesGray;
            }
        }

        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                PdfCosName name = objectOperands[0] as PdfCosName;
                // Names that do not resolve to an XObject stream are ignored.
                PdfCosStream xObject = FindXObjectInResources(this.context as PdfCosDictionary, name);
                if (xObject != null)
                {
                    string subType = xObject.GetStringValue("/Subtype", "");
                    // Only form XObjects have content streams to scan; images and other types are
                    // skipped.
                    if (subType == "/Form")
                    {
                        // parse XObject
                        DeviceColorSpaceDetector formParser = new DeviceColorSpaceDetector();

                        // get access to resources from page
                        xObject[PdfNames.Parent] = (this.context as PdfCosDictionary);
                        // A new parser per form keeps its flags separate until they are merged
                        // below.
                        formParser.Context = xObject;
                        formParser.ParseContent(xObject.DecodedStream, false, true);
                        // The temporary /Parent link is cleared so the form dictionary is not left
                        // changed after parsing.
                        xObject[PdfNames.Parent] = null;

                        // merge xObject flags into current flags
                        usesRgb = usesRgb || formParser.UsesRgb;
                        usesCmyk = usesCmyk || formParser.UsesCmyk;
                        usesGray = usesGray || formParser.UsesGray;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // Inline image data is raw bytes that the operator tokenizer cannot read, so it is
                // skipped here by scanning for EI.
                this.objectParser.ParseDictionary(this.workBuffer, 0, 0);

                // search for EI operator
                int b1 = this.objectParser.Stream.ReadByte();

                // avoid chance to read shared parts of the line ending character sequence two times
                if (b1 == 13 && this.objectParser.Stream.Peek() == 10)
                {
                    b1 = this.objectParser.Stream.ReadByte();
                }

                int b0 = 0;

                while (b1 != -1)
                {
                    // 69 and 73 are the ASCII codes for E and I.
                    if (b1 == 69)
                    {
                        // found character E
                        b1 = this.objectParser.Stream.ReadByte();
                        if (b1 == 73 && PdfSyntaxHelper.IsWhiteSpace(this.objectParser.Stream.Peek()))
                        {
                            // found character I and char after EI operators is either EOF, space, line feed or carriage return
                            // check if preceding character is space, line feed or carriage return
                            if (PdfSyntaxHelper.IsWhiteSpace(b0) || b0 == 62)
                            {
                                break;
                            }
                            // if preceding character is ~ we are in "ASCII Base-85" encoded section
                            // these sections need to be avoided
                            else if (b0 == 126)
                            {
                                // A preceding 126 ('~') is treated as being inside ASCII85 data,
                                // and scanning of this operator stops.
                                return;
                            }
                        }
                    }

                    b0 = b1;
                    b1 = this.objectParser.Stream.ReadByte();
                }
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                // The direct cast assumes the operand is a name; other operand types make
                // colorSpace null and the Value access throws.
                PdfCosName colorSpace = objectOperands[0] as PdfCosName;
                // since direct colorspace profiles are allowed, all color spaces are checked for valid names

                // PDF/X-1a 6.2.3 DeviceRGB, etc. color spaces
                usesRgb = usesRgb || colorSpace.Value == "/DeviceRGB";
                usesCmyk = usesCmyk || colorSpace.Value == "/DeviceCMYK";
                usesGray = usesGray || colorSpace.Value == "/DeviceGray";
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                PdfCosName colorSpace = objectOperands[0] as PdfCosName;
                // since direct colorspace profiles are allowed, all color spaces are checked for valid names

                // PDF/X-1a 6.2.3 DeviceRGB, etc. color spaces
                usesRgb = usesRgb || colorSpace.Value == "/DeviceRGB";
                usesCmyk = usesCmyk || colorSpace.Value == "/DeviceCMYK";
                usesGray = usesGray || colorSpace.Value == "/DeviceGray";
            }
            else if (op == PdfContentStreamOperatorType.SetRgbStroke || op == PdfContentStreamOperatorType.SetRgbFill)
            {
                usesRgb = true;
            }
            else if (op == PdfContentStreamOperatorType.SetCmykStroke || op == PdfContentStreamOperatorType.SetCmykFill)
            {
                usesCmyk = true;
            }
            else if (op == PdfContentStreamOperatorType.SetGrayStroke || op == PdfContentStreamOperatorType.SetGrayFill)
            {
                usesGray = true;
            }
        }
    }
}
