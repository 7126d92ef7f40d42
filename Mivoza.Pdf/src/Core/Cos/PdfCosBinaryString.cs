/*
 * Holds the raw bytes of a PDF string and renders them in hexadecimal, as uppercase digit pairs
 * between angle brackets. ToString shows the bytes as stored. WriteTo first passes them through
 * the save context's security handler for the enclosing object number.
 */
using System;
using System.Text;

using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Core.Cos
{
    public class PdfCosBinaryString : PdfCosObject
    {
        private byte[] data;

        public PdfCosBinaryString()
        {
            objectType = PdfCosObjectType.String;
        }

        public PdfCosBinaryString(byte[] value) : this()
        {
            data = value;
        }

        public byte[] Value
        {
            get
            {
                return data;
            }
            set
            {
                data = value;
            }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            if (data != null)
            {
                for (int i = 0; i < data.Length; i++)
                {
                    // Writes two uppercase digits per byte: bytes 0x0A and 0xFF give "<0AFF>", and
                    // null data gives "<>".
                    sb.AppendFormat("{0:X02}", new object[1]
                    {
                        data[i]
                    });
                }
            }
            return "<" + sb.ToString() + ">";
        }

        internal override void WriteTo(SaveContext writer, long objectNumber)
        {
            string hexDigits = "0123456789ABCDEF";
            int digit = 0;
            // Bytes pass through the writer's SecurityHandler for this object number before hex
            // output; a null result writes an empty "<>".
            byte[] encoded = writer.SecurityHandler.Encrypt(data, (int)objectNumber, 0);
            // 60 and 62 are the ASCII codes for '<' and '>'.
            writer.Output.WriteByte(60);
            if (encoded != null)
            {
                for (int i = 0; i < encoded.Length; i++)
                {
                    // Writes the high nibble first, then the low one; byte 0xA7 writes 'A' then
                    // '7'.
                    digit = ((encoded[i] >> 4) & 0xF);
                    writer.Output.WriteByte((byte)hexDigits[digit]);
                    digit = (encoded[i] & 0xF);
                    writer.Output.WriteByte((byte)hexDigits[digit]);
                }
            }
            writer.Output.WriteByte(62);
        }

        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            return false;
        }

        internal override PdfCosObject Copy()
        {
            // The clone refers to the same byte array, so changing its contents in place shows in
            // both objects.
            return new PdfCosBinaryString(data);
        }
    }
}
