/*
 * Turns a page dictionary into a Form XObject stream that can be drawn like any other form. The
 * constructor names the stream, then BuildFromPage merges or reuses the page's content streams,
 * links its resources, and sets a bounding box and matrix derived from the crop box and /Rotate.
 * The size of the page after rotation is stored under two custom keys, which the Width and Height
 * properties read back.
 */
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
            // The "N" format gives 32 hex digits with no hyphens; uppercased and appended to the
            // name, it makes each instance's /Name distinct.
            string uniqueSuffix = Guid.NewGuid().ToString("N").ToUpper();
            ContentStreamContainer[PdfNames.Subtype] = PdfNames.Form;
            ContentStreamContainer[PdfNames.Name] = new PdfCosName("/PageContent_" + uniqueSuffix);
            BuildFromPage(pageDictionary); 
        }

        /// <summary>
        /// Builds the form stream from the page dictionary.
        /// </summary>
        /// <param name="pageDictionary">The page dictionary.</param>
        private void BuildFromPage(PdfCosDictionary pageDictionary)
        {
            PdfCosArray contentStreams = null;
            // /Contents may be a single stream or an array of streams; both are put into one array
            // so the code below handles a single shape.
            PdfCosStream contentStream = pageDictionary[PdfNames.Contents] as PdfCosStream;

            if (contentStream == null)
            {
                contentStreams = pageDictionary[PdfNames.Contents] as PdfCosArray;

                if (contentStreams == null)
                {
                    // A page without usable /Contents yields an empty array, so neither branch
                    // below replaces the form's stream.
                    contentStreams = new PdfCosArray();
                }
            }
            else
            {
                contentStreams = new PdfCosArray();
                contentStreams.Add(contentStream);
            }

            PdfCosArray mediaBox = pageDictionary[PdfNames.MediaBox] as PdfCosArray;
            PdfCosArray cropBox = pageDictionary[PdfNames.CropBox] as PdfCosArray;

            if (cropBox == null)
            {
                // With no /CropBox the media box is used as the visible region.
                cropBox = mediaBox;
            }

            double[] bbox = new double[4];
            double[] matrixArray = null;

            // content stream container //
            PdfCosStream formStream = ContentStreamContainer as PdfCosStream;
            formStream[PdfNames.Type] = PdfNames.XObject;
            formStream[PdfNames.Subtype] = PdfNames.Form;
            formStream[PdfNames.BBox] = cropBox;

            if (contentStreams.Length > 1)
            {
                formStream.InternalStream = new PdfBlockStream();

                for (int i = 0; i < contentStreams.Length; i++)
                {
                    contentStream = contentStreams[i] as PdfCosStream;
                    contentStream.DecodedStream.WriteTo(formStream.InternalStream);
                    // A space separates the decoded data of adjacent streams so a token ending one
                    // stream cannot fuse with a token starting the next.
                    formStream.InternalStream.WriteByte((byte)32);
                }

                // The merged data is plain decoded bytes, so it is compressed again and the
                // /Filter entry is set to match.
                formStream.InternalStream = StreamFilters.FlateEncode(formStream.InternalStream);
                formStream[PdfNames.Filter] = PdfNames.FlateDecode;
            }
            else if (contentStreams.Length == 1)
            {
                // A single stream is shared as it is, still encoded, so its /Filter is copied to
                // keep those bytes decodable.
                formStream.InternalStream = (contentStreams[0] as PdfCosStream).InternalStream;
                formStream[PdfNames.Filter] = (contentStreams[0] as PdfCosStream)[PdfNames.Filter];
            }

            PdfCosDictionary resources = pageDictionary[PdfNames.Resources] as PdfCosDictionary;

            if (resources != null)
            {
                // The page's resource dictionary is referenced rather than rebuilt, so the form
                // resolves the same fonts and images as the page.
                formStream[PdfNames.Resources] = resources;
            }

            double lowerLeftX = cropBox.GetElementAsNumber(0);
            double lowerLeftY = cropBox.GetElementAsNumber(1);
            double upperRightX = cropBox.GetElementAsNumber(2);
            double upperRightY = cropBox.GetElementAsNumber(3);

            bbox[0] = lowerLeftX;
            bbox[1] = lowerLeftY;
            bbox[2] = upperRightX;
            bbox[3] = upperRightY;

            // A missing /Rotate counts as 0. The value is brought into the range 0 to 359 first,
            // so -90 becomes 270 and 450 becomes 90.
            int rotation = (pageDictionary.GetIntValue("/Rotate", 0) % 360 + 360) % 360;

            // Each matrix maps the crop box onto a rectangle starting at the origin, turned by the
            // page rotation, and width and height swap for 90 and 270. Example: rotation 90 with
            // crop box [0 0 612 792] gives [0 -1 1 0 0 612], which sends (x, y) to (y, 612 - x),
            // so the page then spans 792 by 612.
            switch (rotation)
            {
                case 90:
                    formStream["/XFSPDF:SourceWidth"] = new PdfCosNumber(Math.Abs(upperRightY - lowerLeftY));
                    formStream["/XFSPDF:SourceHeight"] = new PdfCosNumber(Math.Abs(upperRightX - lowerLeftX));
                    matrixArray = new double[] { 0, -1, 1, 0, -lowerLeftY, upperRightX };
                    break;
                case 180:
                    formStream["/XFSPDF:SourceWidth"] = new PdfCosNumber(Math.Abs(upperRightX - lowerLeftX));
                    formStream["/XFSPDF:SourceHeight"] = new PdfCosNumber(Math.Abs(upperRightY - lowerLeftY));
                    matrixArray = new double[] { -1, 0, 0, -1, upperRightX, upperRightY };
                    break;
                case -90:
                case 270:
                    formStream["/XFSPDF:SourceWidth"] = new PdfCosNumber(Math.Abs(upperRightY - lowerLeftY));
                    formStream["/XFSPDF:SourceHeight"] = new PdfCosNumber(Math.Abs(upperRightX - lowerLeftX));
                    matrixArray = new double[] { 0, 1, -1, 0, upperRightY, -lowerLeftX };
                    break;
                case 0:
                    formStream["/XFSPDF:SourceWidth"] = new PdfCosNumber(Math.Abs(upperRightX - lowerLeftX));
                    formStream["/XFSPDF:SourceHeight"] = new PdfCosNumber(Math.Abs(upperRightY - lowerLeftY));
                    // Example: crop box [10 20 110 220] gives a shift by (-10, -20), a width of
                    // 100 and a height of 200.
                    matrixArray = new double[] { 1, 0, 0, 1, -lowerLeftX, -lowerLeftY };
                    break;
            }

            formStream[PdfNames.BBox] = new PdfCosArray(bbox);
            formStream[PdfNames.Matrix] = new PdfCosArray(matrixArray);
        }

        /// <summary>
        /// Gets the width of the content.
        /// </summary>
        public override double Width
        {
            get
            {
                // Reads the value stored by BuildFromPage and returns 0 when the key is absent.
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
                // Like Width, this falls back to 0 when the key is absent; for 90 and 270 it holds
                // the crop box's horizontal extent.
                return contentStreamContainer.GetNumberValue("/XFSPDF:SourceHeight", 0.0);
            }
        }
      
       
    }
}
