/*
 * Holds the settings for content redaction: whether partly covered characters count, the color for
 * redacted areas, and which kinds of content are redacted. By default partial characters are
 * included, no color is set, and both text and images are redacted.
 */
using System;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.Redaction
{
    public class PdfContentRedactionOptions
    {
        Boolean includePartialCharacters;
        PdfColor redactionColor;
        PdfContentRedactType contentRedactType;

        public PdfContentRedactionOptions()
        {
            includePartialCharacters = true;
            redactionColor = null;
            contentRedactType = PdfContentRedactType.Text | PdfContentRedactType.Image;
        }

        public Boolean IncludePartialCharacters
        {
            get { return includePartialCharacters; }
            set { includePartialCharacters = value; }
        }

        public PdfColor RedactionColor
        {
            get { return redactionColor; }
            set { redactionColor = value; }
        }

        public PdfContentRedactType ContentRedactType
        {
            get { return contentRedactType; }
            set { contentRedactType = value; }
        }
    }
}
