/*
 * Rebuilds a content stream one operator at a time. The base parser calls HandleOperator for each
 * operator it reads, and the method turns the raw operands into a typed operator object. That
 * object goes to the owning PdfPageTransform, which rewrites it and writes it out. Numeric
 * operands arrive in a double array whose first slot holds their count, so values are read from
 * index 1 on; names, strings, arrays and dictionaries arrive in a separate object list. Names of
 * color spaces, shadings, XObjects and fonts are resolved through the parser's context, which is
 * expected to be the PdfContentStreamContainer being transformed. Operator types that match no
 * branch build nothing and are left out of the output.
 */
using System;
using System.Collections.Generic;
using Mivoza.Pdf.Content;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Operators;

namespace Mivoza.Pdf.Pcl {
    /// <summary>
    /// Sits between the base content parser and a page transform: parsing happens in the base
    /// class, and each operator recognized here is passed to the transform as soon as it is built,
    /// so output keeps the input order.
    /// </summary>
    internal class ContentTransformParser : PdfContentParser {
        /// <summary>
        /// Receives every built operator; it also owns the output stream that the operators end up
        /// in.
        /// </summary>
        private Mivoza.Pdf.Transforms.PdfPageTransform transform;
        /// <summary>
        /// Decoder for the font chosen by the most recent font-and-size operator; it is replaced on
        /// each such operator and set to null when the font resource cannot be found.
        /// </summary>
        private FontDecoder fontProvider;

        /// <summary>
        /// The transform is kept for the parser's whole lifetime; the caller sets Context
        /// separately before parsing, because the resource lookups below read it.
        /// </summary>
        internal ContentTransformParser(Mivoza.Pdf.Transforms.PdfPageTransform transform) {
            this.transform = transform;
        }

        /// <summary>
        /// Reads the operand count stored in slot 0 and caps it by the number of slots that follow,
        /// so copying from index 1 never runs past the array. For example, operands {3, 0.2, 0.4,
        /// 0.6} give 3, a count of 10 in a five-slot array gives 4, and a count of 2.7 gives
        /// (int)2.7, which is 2.
        /// </summary>
        private static int OperandCount(double[] operands) {
            double count = operands[0];
            // The negated comparison sends zero, negative counts and NaN (which fails every
            // comparison) to 0.
            if (!(count > 0.0)) {
                return 0;
            }
            return (int) Math.Min(count, operands.Length - 1);
        }

        /// <summary>
        /// Picks a branch by operator type, builds the matching operator object and forwards it;
        /// numeric operands are read from index 1 because slot 0 holds their count.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType operatorType, double[] doubleOperands, List<PdfCosObject> objectOperands) {
            PdfContentStreamOperator item = null;
            // These operator types need no operand values, so a bare operator carrying only its
            // type is enough to write them back.
            if ((operatorType == PdfContentStreamOperatorType.CloseFillNonZeroStroke) || (operatorType == PdfContentStreamOperatorType.CloseFillEvenOddStroke) ||
                (operatorType == PdfContentStreamOperatorType.FillNonZeroStroke) || (operatorType == PdfContentStreamOperatorType.FillEvenOddStroke) ||
                (operatorType == PdfContentStreamOperatorType.BeginText) || (operatorType == PdfContentStreamOperatorType.BeginCompatibilitySection) ||
                (operatorType == PdfContentStreamOperatorType.EndMarkedContent) || (operatorType == PdfContentStreamOperatorType.EndText) ||
                (operatorType == PdfContentStreamOperatorType.EndCompatibilitySection) || (operatorType == PdfContentStreamOperatorType.FillNonZero) ||
                (operatorType == PdfContentStreamOperatorType.FillNonZero2) || (operatorType == PdfContentStreamOperatorType.FillOddEven) ||
                (operatorType == PdfContentStreamOperatorType.CloseSubpath) || (operatorType == PdfContentStreamOperatorType.EndPath) ||
                (operatorType == PdfContentStreamOperatorType.SaveGraphicsState) || (operatorType == PdfContentStreamOperatorType.RestoreGraphicsState) ||
                (operatorType == PdfContentStreamOperatorType.Stroke) || (operatorType == PdfContentStreamOperatorType.CloseStroke) ||
                (operatorType == PdfContentStreamOperatorType.MoveStartNextTextLine) || (operatorType == PdfContentStreamOperatorType.SetClipNonZero) ||
                (operatorType == PdfContentStreamOperatorType.SetClipEvenOdd)) {
                item = new PdfContentStreamOperator(operatorType);
            }
            else if (operatorType == PdfContentStreamOperatorType.CCurveTo) {
                // The six numbers are passed through in operand order; any change to them is left
                // to TransformOperator in the transform.
                item = new PdfCCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
            }
            else if (operatorType == PdfContentStreamOperatorType.ConcatenateMatrix) {
                item = new PdfConcatenateMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetType3GlyphWidth) {
                item = new PdfSetType3GlyphWidthOperator(doubleOperands[1], doubleOperands[2]);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox) {
                item = new PdfSetType3GlyphWidthAndBoundingBoxOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetGrayFill) {
                item = new PdfSetGrayFillOperator(doubleOperands[1]);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetGrayStroke) {
                item = new PdfSetGrayStrokeOperator(doubleOperands[1]);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetRgbFill) {
                item = new PdfSetRgbFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetRgbStroke) {
                item = new PdfSetRgbStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3]);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetCmykFill) {
                item = new PdfSetCmykFillOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetCmykStroke) {
                item = new PdfSetCmykStrokeOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetFlatnessTolerance) {
                item = new PdfSetFlatnessToleranceOperator(doubleOperands[1]);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetLineJoin) {
                // The operand is truncated toward zero before the cast to the enum, so 1.9 becomes
                // join value 1; the line cap branch below works the same way.
                item = new PdfSetLineJoinOperator((PdfLineJoin) ((int) doubleOperands[1]));
            }
            else if (operatorType == PdfContentStreamOperatorType.SetLineCap) {
                item = new PdfSetLineCapOperator((PdfLineCap) ((int) doubleOperands[1]));
            }
            else if (operatorType == PdfContentStreamOperatorType.LineTo) {
                item = new PdfLineToOperator(doubleOperands[1], doubleOperands[2]);
            }
            else if (operatorType == PdfContentStreamOperatorType.MoveTo) {
                item = new PdfMoveToOperator(doubleOperands[1], doubleOperands[2]);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetMiterLimit) {
                item = new PdfSetMiterLimitOperator(doubleOperands[1]);
            }
            else if (operatorType == PdfContentStreamOperatorType.Rectangle) {
                item = new PdfRectangleOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetFillColor) {
                // OperandCount sizes the array, so it holds as many components as the operator was
                // given, up to the slots present; zero operands give an empty array rather than
                // null.
                double[] destinationArray = new double[OperandCount(doubleOperands)];
                Array.Copy(doubleOperands, 1, destinationArray, 0, destinationArray.Length);
                item = new PdfSetFillColorOperator(destinationArray);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetStrokeColor) {
                double[] strokeComponents = new double[OperandCount(doubleOperands)];
                Array.Copy(doubleOperands, 1, strokeComponents, 0, strokeComponents.Length);
                item = new PdfSetStrokeColorOperator(strokeComponents);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetFillColorN) {
                // Unlike the plain fill color branch, components stay null instead of empty when
                // no numbers were given, which happens when only a pattern name is supplied.
                double[] destinationArray = null;
                if (doubleOperands[0] > 0.0) {
                    destinationArray = new double[OperandCount(doubleOperands)];
                    Array.Copy(doubleOperands, 1, destinationArray, 0, destinationArray.Length);
                }
                // The first object operand becomes the pattern name only if it is a name; the
                // transform later uses a non-null name to look up the pattern.
                PdfCosName name = null;
                if (objectOperands.Count > 0) {
                    name = objectOperands[0] as PdfCosName;
                }
                item = new PdfSetFillColorNOperator(destinationArray, name);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetStrokeColorN) {
                // Same rules as the fill variant: components are null without numbers, and a
                // pattern name is taken only from a name operand.
                double[] strokeComponents = null;
                if (doubleOperands[0] > 0.0) {
                    strokeComponents = new double[OperandCount(doubleOperands)];
                    Array.Copy(doubleOperands, 1, strokeComponents, 0, strokeComponents.Length);
                }
                PdfCosName strokePatternName = null;
                if (objectOperands.Count > 0) {
                    strokePatternName = objectOperands[0] as PdfCosName;
                }
                item = new PdfSetStrokeColorNOperator(strokeComponents, strokePatternName);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetCharacterSpacing) {
                item = new PdfSetCharacterSpacingOperator(doubleOperands[1]);
            }
            else if (operatorType == PdfContentStreamOperatorType.MoveTextPosition) {
                item = new PdfMoveTextPositionOperator(doubleOperands[1], doubleOperands[2]);
            }
            else if (operatorType == PdfContentStreamOperatorType.MoveTextPositionSetLeading) {
                item = new PdfMoveTextPositionSetLeadingOperator(doubleOperands[1], doubleOperands[2]);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetTextLeading) {
                item = new PdfSetTextLeadingOperator(doubleOperands[1]);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetTextMatrix) {
                item = new PdfSetTextMatrixOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetTextRendering) {
                item = new PdfSetTextRenderingOperator((int) doubleOperands[1]);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetTextRise) {
                item = new PdfSetTextRiseOperator(doubleOperands[1]);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetWordSpacing) {
                item = new PdfSetWordSpacingOperator(doubleOperands[1]);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetTextHorizontalScaling) {
                item = new PdfSetTextHorizontalScalingOperator(doubleOperands[1]);
            }
            else if (operatorType == PdfContentStreamOperatorType.VCurveTo) {
                item = new PdfVCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetLineWidth) {
                item = new PdfSetLineWidthOperator(doubleOperands[1]);
            }
            else if (operatorType == PdfContentStreamOperatorType.YCurveTo) {
                item = new PdfYCurveToOperator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetFillColorSpace) {
                PdfCosName resourceName = null;
                PdfCosObject colorSpaceObject = null;
                if (objectOperands.Count > 0) {
                    resourceName = objectOperands[0] as PdfCosName;
                    // This assumes the parser context is a PdfContentStreamContainer, which
                    // TransformContent sets up.
                    PdfContentStreamContainer container = base.context as PdfContentStreamContainer;
                    // Looks the name up in the container's color space resources. If nothing is
                    // found, the name object itself is used, so a color space given directly by
                    // name still reaches CreateFromCosColorSpace.
                    colorSpaceObject = container.GetColorSpaceResource(resourceName);
                    if (colorSpaceObject == null) {
                        colorSpaceObject = resourceName;
                    }
                }
                // With no object operands, both the name and the color space object stay null. The
                // context attached here is set again by TransformAndWriteOperator before the
                // operator is transformed.
                item = new PdfSetFillColorSpaceOperator(resourceName, PdfColorSpace.CreateFromCosColorSpace(colorSpaceObject));
                item.Context = base.context as PdfContentStreamContainer;
            }
            else if (operatorType == PdfContentStreamOperatorType.SetStrokeColorSpace) {
                PdfCosName strokeResourceName = null;
                PdfCosObject strokeColorSpaceObject = null;
                if (objectOperands.Count > 0) {
                    strokeResourceName = objectOperands[0] as PdfCosName;
                    PdfContentStreamContainer strokeContainer = base.context as PdfContentStreamContainer;
                    // Same lookup and name fallback as the fill color space branch.
                    strokeColorSpaceObject = strokeContainer.GetColorSpaceResource(strokeResourceName);
                    if (strokeColorSpaceObject == null) {
                        strokeColorSpaceObject = strokeResourceName;
                    }
                }
                item = new PdfSetStrokeColorSpaceOperator(strokeResourceName, PdfColorSpace.CreateFromCosColorSpace(strokeColorSpaceObject));
                item.Context = base.context as PdfContentStreamContainer;
            }
            else if (operatorType == PdfContentStreamOperatorType.SetGraphicsState) {
                PdfCosName stateName = null;
                if (objectOperands.Count > 0) {
                    stateName = objectOperands[0] as PdfCosName;
                }
                item = new PdfSetGraphicsStateOperator(stateName);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetShading) {
                PdfCosName shadingName = null;
                PdfCosDictionaryContainer shadingObject = null;
                if (objectOperands.Count > 0) {
                    shadingName = objectOperands[0] as PdfCosName;
                    PdfContentStreamContainer shadingContainer = base.context as PdfContentStreamContainer;
                    // The shading stays null when the resource is missing or is not a dictionary
                    // container, while the name is still kept.
                    shadingObject = shadingContainer.GetShadingResource(shadingName) as PdfCosDictionaryContainer;
                }
                item = new PdfSetShadingOperator(shadingName, shadingObject);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetRenderingIntent) {
                PdfCosName intentName = null;
                if (objectOperands.Count > 0) {
                    intentName = objectOperands[0] as PdfCosName;
                }
                item = new PdfSetRenderingIntentOperator(intentName);
            }
            else if (operatorType == PdfContentStreamOperatorType.BeginMarkedContentPropertyList) {
                PdfCosName tagName = null;
                if (objectOperands.Count > 0) {
                    tagName = objectOperands[0] as PdfCosName;
                }
                // The property list is the second object operand and is passed on as it is,
                // whatever its COS type.
                item = new PdfBeginMarkedContentPropertyListOperator(tagName, objectOperands[1]);
            }
            else if (operatorType == PdfContentStreamOperatorType.BeginMarkedContent) {
                PdfCosName tagName = null;
                if (objectOperands.Count > 0) {
                    tagName = objectOperands[0] as PdfCosName;
                }
                item = new PdfBeginMarkedContentOperator(tagName);
            }
            else if (operatorType == PdfContentStreamOperatorType.DefineMarkedContentPropertyList) {
                PdfCosName tagName = null;
                if (objectOperands.Count > 0) {
                    tagName = objectOperands[0] as PdfCosName;
                }
                item = new PdfDefineMarkedContentPropertyListOperator(tagName, objectOperands[1]);
            }
            else if (operatorType == PdfContentStreamOperatorType.DefineMarkedContent) {
                PdfCosName tagName = null;
                if (objectOperands.Count > 0) {
                    tagName = objectOperands[0] as PdfCosName;
                }
                item = new PdfDefineMarkedContentOperator(tagName);
            }
            else if (operatorType == PdfContentStreamOperatorType.SetLineDashPattern) {
                // The dash array comes from the first object operand and stays null when that
                // operand is missing or is not an array; the phase is the single numeric operand.
                double[] dashPattern = null;
                PdfCosArray array = null;
                if (objectOperands.Count > 0) {
                    array = objectOperands[0] as PdfCosArray;
                }
                if (array != null) {
                    dashPattern = array.ToDoubleArray();
                }
                item = new PdfSetLineDashPatternOperator(dashPattern, doubleOperands[1]);
            }
            else if (operatorType == PdfContentStreamOperatorType.DisplayXObject) {
                // The XObject's /Subtype picks the operator. Only "/Image" yields an image
                // operator, which carries the resolved stream. Any other subtype, or a name with
                // no resource, yields a form operator, whose content TransformAndWriteOperator
                // later transforms recursively.
                string subtype = null;
                PdfCosName xObjectName = objectOperands[0] as PdfCosName;
                PdfContentStreamContainer xObjectContainer = base.context as PdfContentStreamContainer;
                PdfCosStream xObjectResource = xObjectContainer.GetXObjectResource(xObjectName);
                if (xObjectResource != null) {
                    subtype = xObjectResource.GetStringValue("/Subtype", null);
                }
                if (subtype == "/Image") {
                    item = new PdfDisplayImageXObjectOperator(objectOperands[0] as PdfCosName, xObjectResource);
                }
                else {
                    item = new PdfDisplayFormXObjectOperator(objectOperands[0] as PdfCosName);
                }
                // The container that resolved the name is attached so later steps find the XObject
                // in the same resources.
                item.Context = xObjectContainer;
            }
            else if (operatorType == PdfContentStreamOperatorType.SetTextFontAndSize) {
                PdfCosName fontResourceName = null;
                PdfFont font = null;
                if (objectOperands.Count > 0) {
                    fontResourceName = objectOperands[0] as PdfCosName;
                    PdfContentStreamContainer fontContainer = base.context as PdfContentStreamContainer;
                    // A font object is built only when the name resolves to a font dictionary;
                    // otherwise the operator carries the name and size with a null font.
                    PdfCosDictionary fontResource = fontContainer.GetFontResource(fontResourceName);
                    if (fontResource != null) {
                        font = PdfFont.FromDictionary(fontResource);
                    }
                }
                PdfSetTextFontAndSizeOperator fontOperator = new PdfSetTextFontAndSizeOperator(fontResourceName, doubleOperands[1], font);
                fontOperator.Context = base.context as PdfContentStreamContainer;
                // Refreshing the decoder on every font change keeps it matched to the font used by
                // the text operators that follow.
                if (font != null) {
                    this.fontProvider = new FontDecoder(font.FontDictionary, null);
                }
                else {
                    this.fontProvider = null;
                }
                item = fontOperator;
            }
            else if (operatorType == PdfContentStreamOperatorType.ShowText) {
                // The text stays a COS string, still encoded for the current font; an operand of
                // any other type becomes null.
                PdfCosString text = null;
                if (objectOperands.Count > 0) {
                    text = objectOperands[0] as PdfCosString;
                }
                item = new PdfShowTextOperator(text);
            }
            else if (operatorType == PdfContentStreamOperatorType.ShowText2) {
                // The array operand is passed on whole, with its strings and numbers in operand
                // order.
                PdfCosArray textArray = null;
                if (objectOperands.Count > 0) {
                    textArray = objectOperands[0] as PdfCosArray;
                }
                item = new PdfShowText2Operator(textArray);
            }
            else if (operatorType == PdfContentStreamOperatorType.ShowText3) {
                PdfCosString text = null;
                if (objectOperands.Count > 0) {
                    text = objectOperands[0] as PdfCosString;
                }
                item = new PdfShowText3Operator(text);
            }
            else if (operatorType == PdfContentStreamOperatorType.ShowText4) {
                PdfCosString text = null;
                if (objectOperands.Count > 0) {
                    text = objectOperands[0] as PdfCosString;
                }
                // The string comes from the object list and the two numbers from the numeric
                // operands, in their order.
                item = new PdfShowText4Operator(text, doubleOperands[1], doubleOperands[2]);
            }
            else if (operatorType == PdfContentStreamOperatorType.BeginImage) {
                // An inline image's dictionary is not in either operand list, so it is parsed from
                // the work buffer, starting at offset 0.
                PdfCosDictionary settings = objectParser.ParseDictionary(workBuffer, 0L, 0);
                PdfVisualImage image = this.HandleInlineImage(context as PdfContentStreamContainer, settings, true);
                // The image data is copied into a byte array sized to the image stream's length.
                byte[] buffer = new byte[image.ImageStream.Length];
                System.IO.MemoryStream stream = new System.IO.MemoryStream(buffer);
                image.ImageStream.WriteTo(stream);
                // For an image mask every byte is bitwise inverted, so each set bit becomes clear
                // and each clear bit becomes set; for example, 0xF0 becomes 0x0F.
                if (image.IsImageMask) {
                    for (int i = 0; i < buffer.Length; i++) {
                        buffer[i] = (byte) ~buffer[i];
                    }
                }
                // Clearing Filter means the dictionary written with these bytes names no decoding
                // filter for them.
                settings[PdfNames.Filter] = null;
                item = new PdfBeginImageDataOperator(settings, buffer);
            }
            // A null item means the operator type matched no branch, so the operator is dropped
            // instead of written.
            if (item != null) {
                this.transform.TransformAndWriteOperator(item);
            }
        }
    }
}
