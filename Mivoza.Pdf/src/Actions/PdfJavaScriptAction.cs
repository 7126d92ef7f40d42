/*
 * JavaScript action whose script is kept in the /JS entry as a stream of UTF-16 big-endian text
 * with a byte order mark. The internal constructor converts a /JS string found in a parsed
 * dictionary into such a stream, and the Script setter rewrites it. Both of them Flate-compress
 * the bytes when there are more than 64. The Script getter decodes the stream and converts its
 * bytes back to text.
 */
using System.IO;
using System.Text;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Actions
{
    /// <summary>
    /// Represents JavaScript PDF action.
    /// </summary>
    public class PdfJavaScriptAction :
        PdfAction
    {
        /// <summary>
        /// Creates new instance of <see cref="PdfJavaScriptAction"/> class.
        /// </summary>
        public PdfJavaScriptAction()
        {
            this.CosAction[PdfNames.S] = PdfNames.JavaScript;
        }

        /// <summary>
        /// Creates new instance of <see cref="PdfJavaScriptAction"/> class.
        /// </summary>
        /// <param name="cosAction">COS dictionary detailing the action.</param>
        internal PdfJavaScriptAction(PdfCosDictionary cosAction)
            : base(cosAction)
        {
            // A parsed action may carry /JS either as a stream or as a string, and only the string
            // case needs converting.
            PdfCosStream jsScriptStream = cosAction[PdfNames.JS] as PdfCosStream;
            if (jsScriptStream == null)
            {
                jsScriptStream = new PdfCosStream();
                // A missing or empty /JS is still replaced by an empty stream.
                string script = cosAction.GetStringValue("/JS", "");
                if (script != "")
                {
                    // The leading U+FEFF becomes the bytes FE FF, the UTF-16BE marker. A
                    // 10-character script gives 2 + 20 = 22 bytes and stays uncompressed, while 32
                    // characters give 66 bytes and are compressed.
                    byte[] scriptBytes = System.Text.Encoding.BigEndianUnicode.GetBytes("\uFEFF" + script);
                    if (scriptBytes.Length > 64)
                    {
                        MemoryStream initialStream = new MemoryStream(scriptBytes);
                        jsScriptStream.InternalStream = StreamFilters.FlateEncode(initialStream);
                        // /Filter tells readers to inflate the stream; without it the compressed
                        // bytes would be read as raw text.
                        jsScriptStream[PdfNames.Filter] = PdfNames.FlateDecode;
                    }
                    else
                    {
                        jsScriptStream.Stream = scriptBytes;
                    }
                }
                cosAction[PdfNames.JS] = jsScriptStream;
            }
        }

        /// <summary>
        /// Gets or sets JavaScript code.
        /// </summary>
        public string Script
        {
            get
            {
                PdfCosStream jsScriptStream = this.CosAction[PdfNames.JS] as PdfCosStream;
                if (jsScriptStream == null)
                {
                    return "";
                }
                // The decoded stream is cast to PdfBlockStream to get its bytes as an array.
                byte[] scriptBytes = ((PdfBlockStream)jsScriptStream.DecodedStream).ToArray();
                return PdfValueConverter.BytesToText(scriptBytes, 0, scriptBytes.Length);
            }
            set
            {
                if (value == null)
                {
                    // Null is treated as an empty script, which still stores the two marker bytes.
                    value = "";
                }
                PdfCosStream jsScriptStream = this.CosAction[PdfNames.JS] as PdfCosStream;
                if (jsScriptStream == null)
                {
                    jsScriptStream = new PdfCosStream();
                    this.CosAction[PdfNames.JS] = jsScriptStream;
                }
                byte[] scriptBytes = System.Text.Encoding.BigEndianUnicode.GetBytes("\uFEFF" + value);
                if (scriptBytes.Length > 64)
                {
                    MemoryStream initialStream = new MemoryStream(scriptBytes);
                    jsScriptStream.InternalStream = StreamFilters.FlateEncode(initialStream);
                    // The filter is set only on the compressed path; the raw path below starts from
                    // a fresh stream, so no /Filter left by an earlier long script remains.
                    jsScriptStream[PdfNames.Filter] = PdfNames.FlateDecode;
                }
                else
                {
                    jsScriptStream = new PdfCosStream();
                    this.CosAction[PdfNames.JS] = jsScriptStream;
                    jsScriptStream.InternalStream = new PdfBlockStream();
                    jsScriptStream.InternalStream.Write(scriptBytes, 0, scriptBytes.Length);
                }
            }
        }
    }
}
