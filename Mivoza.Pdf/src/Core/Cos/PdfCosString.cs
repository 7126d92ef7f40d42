namespace Mivoza.Pdf.Core.Cos
{
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using Mivoza.Pdf.Pcl;

    /// <summary>
    /// Represents a PDF string.
    /// <para>A PDF string value can be converted from a string based on PDFDocEncoding or UTF-16BE encoding.</para>
    /// <para>A PDF string value can be converted to a string based on PDFDocEncoding or UTF-16BE encoding or as a raw bytes.</para>
    /// </summary>
    /// <example>
    /// The example show how to process a string.
    /// <code>
    ///[C#]
    ///// Convert a PDFDocEncoded string into a string.
    ///PdfCosString objString = new PdfCosString(new byte[] { 40, 80, 68, 70, 41 });
    ///string s = objString.Value;
    /// 
    ///// Convert a string into UTF-16BE encoded PDF string.
    ///PdfCosString objString = new PdfCosString("Text");
    ///
    ///</code>
    /// </example>
    public class PdfCosString : PdfCosObject
    {
        private string stringValue;
        private byte[] binaryValue;

        /// <summary>
        /// Initializes a new instance of the PdfCosString class.
        /// </summary>
        public PdfCosString()
        {
            objectType = PdfCosObjectType.String;
        }

        /// <summary>
        /// Initializes a new instance of the PdfCosString class.
        /// </summary>
        /// <param name="value">The string.</param>
        public PdfCosString(string value)
            : this()
        {
            stringValue = value;
        }

        /// <summary>
        /// Initializes a new instance of the PdfCosString class.
        /// </summary>
        /// <param name="bytes">The raw bytes of the string.</param>
        internal PdfCosString(byte[] bytes)
            : this()
        {
            binaryValue = bytes;
        }

        /// <summary>
        /// Gets or sets string value.
        /// </summary>
        public string Value
        {
            get
            {
                return stringValue;
            }

            // Setting the text discards any raw bytes, so the written output follows the new text
            // rather than stale bytes.
            set
            {
                stringValue = value;
                binaryValue = null;
            }
        }

        /// <summary>
        /// Gets or sets raw bytes of the string.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public byte[] BinaryValue
        {
            get
            {
                return binaryValue;
            }

            internal set
            {
                binaryValue = value;
            }
        }

        /// <summary>
        /// Converts the value of the current PdfCosObject to its equivalent string representation.
        /// </summary>
        /// <returns>A string representation of the PdfCosObject.</returns>
        public override string ToString()
        {
            return stringValue;
        }

        /// <summary>
        /// When raw bytes are present they replace the bytes produced from the text value, so
        /// BinaryValue wins over Value.
        /// </summary>
        internal override void WriteTo(SaveContext context, long objectNumber)
        {
            var data = PdfValueConverter.TextToBytes(stringValue);

            if (binaryValue != null)
            {
                data = binaryValue;
            }

            // Only non-null data is passed to Encrypt, with the object number and a zero
            // second number; a string with neither value is written as empty parentheses.
            if (data != null)
            {
                data = context.SecurityHandler.Encrypt(data, (int)objectNumber, 0);
            }

            WriteEscaped(context.Output, data);
        }

        /// <summary>
        /// Writes the bytes wrapped in parentheses, escaping line feed, carriage return, tab,
        /// backspace, form feed, backslash and both parentheses with a leading backslash. For
        /// example, the bytes a(b become (a\(b). All other bytes are written unchanged.
        /// </summary>
        internal void WriteEscaped(Stream stream, byte[] data)
        {
            stream.WriteByte(40); // (

            if (data != null)
            {
                for (int i = 0; i < data.Length; i++)
                {
                    if (data[i] == 10)
                    {
                        // \n
                        stream.WriteByte(92); // \
                        stream.WriteByte(110); // n
                    }
                    else if (data[i] == 13)
                    {
                        // \r
                        stream.WriteByte(92); // \
                        stream.WriteByte(114); // r
                    }
                    else if (data[i] == 9)
                    {
                        // \t
                        stream.WriteByte(92); // \
                        stream.WriteByte(116); // t
                    }
                    else if (data[i] == 8)
                    {
                        // \b
                        stream.WriteByte(92); // \
                        stream.WriteByte(98); // b
                    }
                    else if (data[i] == 12)
                    {
                        // \f
                        stream.WriteByte(92); // \
                        stream.WriteByte(102); // f
                    }
                    else if (data[i] == 92)
                    {
                        // \\
                        stream.WriteByte(92); // \
                        stream.WriteByte(92); // \
                    }
                    else if (data[i] == 40)
                    {
                        // \(
                        stream.WriteByte(92); // \
                        stream.WriteByte(40); // (
                    }
                    else if (data[i] == 41)
                    {
                        // \)
                        stream.WriteByte(92); // \
                        stream.WriteByte(41); // )
                    }
                    else
                    {
                        stream.WriteByte(data[i]);
                    }
                }
            }

            stream.WriteByte(41); // )
        }

        /// <summary>
        /// Compares the text values and the raw bytes.
        /// </summary>
        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            PdfCosString match = objectToMatch as PdfCosString;

            if (match == null)
            {
                return false;
            }

            if (match.Value != Value)
            {
                return false;
            }

            return match.binaryValue == binaryValue
                || (match.binaryValue != null && binaryValue != null && match.binaryValue.SequenceEqual(binaryValue));
        }

        /// <summary>
        /// The copy carries the text value and a copy of the raw bytes.
        /// </summary>
        internal override PdfCosObject Copy()
        {
            return new PdfCosString(stringValue) { binaryValue = binaryValue == null ? null : (byte[])binaryValue.Clone() };
        }
    }
}
