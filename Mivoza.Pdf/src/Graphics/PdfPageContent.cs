namespace Mivoza.Pdf.Graphics
{
    using Mivoza.Pdf.Core;
    using System;
    using System.Linq;
    using Mivoza.Pdf.Core.Cos;
    using Mivoza.Pdf.Pcl;

    /// <summary>
    /// Represents page content.
    /// </summary>
    public class PdfPageContent : PdfFormXObject
    {
        /// <summary>
        /// Creates a new instance of the PdfPageContent class.
        /// </summary>
        internal PdfPageContent(PdfCosDictionary pageDictionary)
            : base(new PdfCosStream())
        {
            // The random suffix gives each page form its own name, so two forms built from pages
            // in the same document never share a /Name.
            string uniqueSuffix = Guid.NewGuid().ToString("N").ToUpper();
            ContentStreamContainer[PdfNames.Subtype] = PdfNames.Form;
            ContentStreamContainer[PdfNames.Name] = new PdfCosName("/PageContent_" + uniqueSuffix);
            RegisterNetwork(pageDictionary); 
        }

        /// <summary>
        /// Builds the form stream from the page dictionary.
        /// </summary>
        /// <param name="optionsMap">The page dictionary.</param>
        private void RegisterNetwork(PdfCosDictionary optionsMap)
        {
            PdfCosArray dictionary = null;
            PdfCosStream textureWithCover = optionsMap[PdfNames.Contents] as PdfCosStream;

            // /Contents may be a single stream or an array of streams; both are normalised to an
            // array so the code below handles one shape.
            if (textureWithCover == null)
            {
                dictionary = optionsMap[PdfNames.Contents] as PdfCosArray;

                if (dictionary == null)
                {
                    dictionary = new PdfCosArray();
                }
            }
            else
            {
                dictionary = new PdfCosArray();
                dictionary.Add(textureWithCover);
            }

            PdfCosArray firstSpeed = optionsMap[PdfNames.MediaBox] as PdfCosArray;
            PdfCosArray body = optionsMap[PdfNames.CropBox] as PdfCosArray;

            // A page without /CropBox falls back to /MediaBox, so the visible area is the whole
            // media box.
            if (body == null)
            {
                body = firstSpeed;
            }

            double[] lowerLeftX = new double[4];
            double[] matrixArray = null;

            // content stream container //
            PdfCosStream excerpt = ContentStreamContainer as PdfCosStream;
            excerpt[PdfNames.Type] = PdfNames.XObject;
            excerpt[PdfNames.Subtype] = PdfNames.Form;
            excerpt[PdfNames.BBox] = body;

            // Several content streams are joined into one decoded stream, with a space after each
            // part so that the last token of one part cannot run into the first token of the next.
            if (dictionary.Length > 1)
            {
                excerpt.InternalStream = new PdfBlockStream();

                for (int i = 0; i < dictionary.Length; i++)
                {
                    textureWithCover = dictionary[i] as PdfCosStream;
                    textureWithCover.DecodedStream.WriteTo(excerpt.InternalStream);
                    excerpt.InternalStream.WriteByte((byte)32);
                }

                excerpt.InternalStream = StreamFilters.FlateEncode(excerpt.InternalStream);
                // The joined stream is re-encoded and marked FlateDecode, because the /Filter
                // entries of the individual parts no longer apply.
                excerpt[PdfNames.Filter] = PdfNames.FlateDecode;
            }
            else if (dictionary.Length == 1)
            {
                // A single stream is reused as it is, together with its own /Filter, so the data
                // keeps its original encoding and is not decoded.
                excerpt.InternalStream = (dictionary[0] as PdfCosStream).InternalStream;
                excerpt[PdfNames.Filter] = (dictionary[0] as PdfCosStream)[PdfNames.Filter];
            }

            PdfCosDictionary lang = optionsMap[PdfNames.Resources] as PdfCosDictionary;

            if (lang != null)
            {
                excerpt[PdfNames.Resources] = lang;
            }

            double back = body.GetElementAsNumber(0);
            double backCenterY = body.GetElementAsNumber(1);
            double frontLowerRightY = body.GetElementAsNumber(2);
            double lowerLeftY = body.GetElementAsNumber(3);

            lowerLeftX[0] = back;
            lowerLeftX[1] = backCenterY;
            lowerLeftX[2] = frontLowerRightY;
            lowerLeftX[3] = lowerLeftY;

            // A missing /Rotate counts as 0. The value is brought into the range 0 to 359 first,
            // so -90 becomes 270 and 450 becomes 90.
            int screenCoordX = (optionsMap.GetIntValue("/Rotate", 0) % 360 + 360) % 360;

            switch (screenCoordX)
            {
                // At 90 and 270 degrees width and height are swapped. For example, box [0 0 612
                // 792] rotated 90 gives width 792, height 612 and matrix [0 -1 1 0 0 612].
                case 90:
                    excerpt["/XFSPDF:SourceWidth"] = new PdfCosNumber(Math.Abs(lowerLeftY - backCenterY));
                    excerpt["/XFSPDF:SourceHeight"] = new PdfCosNumber(Math.Abs(frontLowerRightY - back));
                    matrixArray = new double[] { 0, -1, 1, 0, -backCenterY, frontLowerRightY };
                    break;
                case 180:
                    excerpt["/XFSPDF:SourceWidth"] = new PdfCosNumber(Math.Abs(frontLowerRightY - back));
                    excerpt["/XFSPDF:SourceHeight"] = new PdfCosNumber(Math.Abs(lowerLeftY - backCenterY));
                    matrixArray = new double[] { -1, 0, 0, -1, frontLowerRightY, lowerLeftY };
                    break;
                case -90:
                case 270:
                    excerpt["/XFSPDF:SourceWidth"] = new PdfCosNumber(Math.Abs(lowerLeftY - backCenterY));
                    excerpt["/XFSPDF:SourceHeight"] = new PdfCosNumber(Math.Abs(frontLowerRightY - back));
                    matrixArray = new double[] { 0, 1, -1, 0, lowerLeftY, -back };
                    break;
                case 0:
                    excerpt["/XFSPDF:SourceWidth"] = new PdfCosNumber(Math.Abs(frontLowerRightY - back));
                    excerpt["/XFSPDF:SourceHeight"] = new PdfCosNumber(Math.Abs(lowerLeftY - backCenterY));
                    // The form is shifted so the lower-left corner of the box sits at the origin;
                    // for box [10 20 110 220] this gives translation (-10, -20).
                    matrixArray = new double[] { 1, 0, 0, 1, -back, -backCenterY };
                    break;
            }

            excerpt[PdfNames.BBox] = new PdfCosArray(lowerLeftX);
            excerpt[PdfNames.Matrix] = new PdfCosArray(matrixArray);
        }

        /// <summary>
        /// Gets the width of the content.
        /// </summary>
        public override double Width
        {
            get
            {
                // Returns the width stored during construction, already swapped for rotation, or 0
                // if it was not set.
                return contentStreamContainer.GetNumberValue("/XFSPDF:SourceWidth", 0.0);
            }
        }

        /// <summary>
        /// Gets the height of the content.
        /// </summary>
        public override double Height
        {
            get
            {
                return contentStreamContainer.GetNumberValue("/XFSPDF:SourceHeight", 0.0);
            }
        }
      
       
    }
}
