/*
 * Carries the redaction areas for one parse as three lists kept parallel by index: area i is
 * Rectangles[i], its content types are RedactTypes[i], and PartialFlags[i] says whether partial
 * overlap counts.
 */
using System;
using System.Collections.Generic;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core.Encodings;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Redaction;

namespace Mivoza.Pdf.Pcl
{
    internal class RedactionContext : PageParsingContext
    {
        List<PdfStandardRectangle> rectangles;
        List<PdfContentRedactType> redactTypes;
        List<Boolean> partialFlags;

        internal RedactionContext(PdfCosDictionary dictionary)
            : base(dictionary)
        {
            rectangles = new List<PdfStandardRectangle>();
            Encodings = new PdfEncodingCollection();

            redactTypes = new List<PdfContentRedactType>();
            partialFlags = new List<Boolean>();
        }

        /// <summary>
        /// Returns the live list, so callers add areas to it directly, as RedactForm does.
        /// </summary>
        internal List<PdfStandardRectangle> Rectangles
        {
            get { return rectangles; }
        }

        internal List<PdfContentRedactType> RedactTypes
        {
            get { return redactTypes; }
        }

        internal List<Boolean> PartialFlags
        {
            get { return partialFlags; }
        }
    }
}
