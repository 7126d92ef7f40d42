/*
 * Text and image helpers for PDF rendering. Two methods shorten a string until its measured width
 * fits a limit, one loads image bytes as PNG or else JPEG, one joins address parts into lines, and
 * one caps a stamp's height. The image helpers report failure as false with a null image rather
 * than throwing.
 */
using Mivoza.Pdf;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Text;
using Velsara.Pdf.Constants;
using Velsara.Pdf.Model;
using System;
using System.IO;
using System.Text;

namespace Velsara.Pdf
{
    public class BasicPdfRenderer
    {
        /// <summary>
        /// Returns text unchanged when it fits, otherwise a prefix with no ellipsis; null or blank
        /// text measures as zero width and comes back as is.
        /// </summary>
        public string WrapString(string text, PdfFont font, double maxWidth)
        {
            PdfSize resultSize = MeasureStringIfNotNullOrWhiteSpace(text, font);
            if (resultSize.Width <= maxWidth)
            {
                return text;
            }

            // vypocitavam delku noveho vysledku textu
            double x = ((resultSize.Width - maxWidth) / (resultSize.Width));
            double y = Convert.ToDouble(text.Length);
            int zm = Convert.ToInt32(x * y);

            // opakuju, dokud se nevejdu do linky
            do
            {
                text = text.Substring(0, text.Length - zm);
                resultSize = MeasureStringIfNotNullOrWhiteSpace(text, font);       // mereni noveho vysledku textu
                // After the proportional first cut, each later pass drops one more character until
                // the text fits; a first cut that rounds to zero just re-measures the same text.
                zm = 1;

            } while (resultSize.Width > maxWidth);

            return text;
        }

        /// <summary>
        /// Each attempt cuts from the untouched original, trims trailing spaces and adds an
        /// ellipsis; resultSize ends as the measured size of the returned text.
        /// </summary>
        public string ShortenText(string originalText, double maxWidth, PdfFont font, out PdfSize resultSize)
        {
            // puvodni text
            resultSize = PdfTextEngine.MeasureString(originalText, font);

            int zm = 1;

            // ukladam upravy do tohoto textu
            string text = originalText;

            // opakuju, dokud se nevejdu do linky
            while (resultSize.Width > maxWidth)
            {
                // vypocitavam delku noveho vysledku textu
                text = originalText.Substring(0, originalText.Length - zm);
                // Trimming keeps a space from sitting before the ellipsis, so "Hello world" cut to
                // "Hello " becomes "Hello...".
                text = text.TrimEnd(' ');
                text = text + "...";

                // mereni noveho vysledku textu
                resultSize = PdfTextEngine.MeasureString(text, font);
                zm = zm + 1;
            }

            // navracim upraveny text
            return text;
        }
        /// <summary>
        /// Tries PNG first, then JPEG; gives false and a null image when the support object or its
        /// bytes are null or neither format loads.
        /// </summary>
        public static bool TryGetImage(ImageSupport imageSupport, out PdfImage pdfImage)
        {
            pdfImage = null;
            if (imageSupport?.ImageBytes != null)
            {
                try
                {
                    if (TryGetPngImage(imageSupport, out pdfImage) == false)
                    {
                        if (TryGetJpgImage(imageSupport, out pdfImage) == false)
                        {
                            return false;
                        }
                    }

                    if (pdfImage != null)
                    {
                        // Reading the dimensions inside the try means any exception they raise is
                        // caught below and turns into false.
                        _ = pdfImage.Width;
                        _ = pdfImage.Height;

                    }

                    return true;
                }
                catch (ArgumentException)
                {
                    pdfImage = null;
                    //suppress exception
                }
                catch (Exception)
                {
                    pdfImage = null;
                    //supress exception
                }
            }

            return false;
        }

        /// <summary>
        /// Any exception from building the image, including a null support object, is swallowed and
        /// reported as false with a null image.
        /// </summary>
        public static bool TryGetJpgImage(ImageSupport imageSupport, out PdfImage pdfImage)
        {
            pdfImage = null;

            try
            {
                pdfImage = new PdfJpegImage(new MemoryStream(imageSupport.ImageBytes));

                return true;
            }
            catch (Exception)
            {
                //suppress exception
            }
            return false;
        }
        public static bool TryGetPngImage(ImageSupport imageSupport, out PdfImage pdfImage)
        {
            pdfImage = null;
            try
            {
                pdfImage = new PdfPngImage(new MemoryStream(imageSupport.ImageBytes));

                return true;
            }
            catch (Exception)
            {
                //suppress exception
            }
            return false;
        }

        /// <summary>
        /// Adds each non-blank part as its own line in parameter order, except that pscOdberatel
        /// and mestoOdberatel share one line.
        /// </summary>
        public string GetAddress(string spolecnostOdberatel, string utvarOdberatel, string jmenoOdberatel, string uliceOdberatel, string pscOdberatel, string mestoOdberatel, string zemeOdberatel)
        {

            StringBuilder sbStranka2 = new StringBuilder();

            if (!string.IsNullOrWhiteSpace(spolecnostOdberatel)) { sbStranka2.AppendLine(spolecnostOdberatel); }
            if (!string.IsNullOrWhiteSpace(utvarOdberatel)) { sbStranka2.AppendLine(utvarOdberatel); }
            if (!string.IsNullOrWhiteSpace(jmenoOdberatel)) { sbStranka2.AppendLine(jmenoOdberatel); }
            if (!string.IsNullOrWhiteSpace(uliceOdberatel)) { sbStranka2.AppendLine(uliceOdberatel); }

            string psc_mesto_odberatel = string.Empty;
            if (!string.IsNullOrWhiteSpace(pscOdberatel)) { psc_mesto_odberatel = pscOdberatel + " "; }
            if (!string.IsNullOrWhiteSpace(mestoOdberatel)) { psc_mesto_odberatel = psc_mesto_odberatel + mestoOdberatel; }

            // This line is appended even when both parts are blank, leaving an empty line; with
            // only pscOdberatel "12345" it reads "12345 ".
            sbStranka2.AppendLine(psc_mesto_odberatel);

            if (!string.IsNullOrWhiteSpace(zemeOdberatel)) { sbStranka2.AppendLine(zemeOdberatel); }
            return sbStranka2.ToString();
        }

        /// <summary>
        /// A null stamp gives 0 × 0; a stamp taller than StampMaxHeight shrinks to it, and smaller
        /// stamps are never enlarged.
        /// </summary>
        public PdfSize GetStampSize(PdfImage stamp)
        {
            if (stamp == null)
            {
                return new PdfSize(0, 0);
            }

            double width = stamp.Width * 1;
            double height = stamp.Height * 1;

            if (height > PdfRendererConstants.StampMaxHeight)
            {
                // A stamp twice the limit in height gets scale 0.5, so its width halves too and
                // the aspect ratio is kept.
                double scale = PdfRendererConstants.StampMaxHeight / height;

                height = PdfRendererConstants.StampMaxHeight;
                width = width * scale;
            }

            return new PdfSize(width, height);
        }

        /// <summary>
        /// Blank input skips the text engine, measuring zero wide but one font size high.
        /// </summary>
        public PdfSize MeasureStringIfNotNullOrWhiteSpace(string s, PdfFont pdfFont)
        {
            if (string.IsNullOrWhiteSpace(s))
            {
                return new PdfSize { Width = 0, Height = pdfFont.Size };
            }

            return PdfTextEngine.MeasureString(s, pdfFont);
        }

    }
}
