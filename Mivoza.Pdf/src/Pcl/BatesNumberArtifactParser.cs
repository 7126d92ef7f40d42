using System.Collections.Generic;
using System.IO;
using System.Text;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Pcl
{
    /// <summary>
    /// Walks a page content stream operator by operator and finds the Bates number artifacts
    /// (BDC /Artifact with a /Pagination /BatesN property list); their /Contents are collected in
    /// BatesNumbers, and with RemoveBatesNumbers set the content is copied to OutputStream without
    /// them.
    /// </summary>
    internal class BatesNumberArtifactParser
    {
        private readonly List<string> batesNumbers = new List<string>();
        private int batesDepth;

        /// <summary>Page (or form) dictionary whose /Resources /Properties resolve named property lists.</summary>
        internal PdfCosDictionary Context { get; set; }

        /// <summary>When true, the Bates artifact sections are left out of the written content.</summary>
        internal bool RemoveBatesNumbers { get; set; }

        /// <summary>Receives the rewritten content when ParseContent is asked to write.</summary>
        internal PdfBlockStream OutputStream { get; set; }

        /// <summary>The Bates numbers found so far, in content order.</summary>
        internal List<string> BatesNumbers
        {
            get { return batesNumbers; }
        }

        internal void ParseContent(Stream input, bool writeOutput, bool skipBatesArtifacts)
        {
            input.Position = 0;
            MemoryStream copy = new MemoryStream();
            input.CopyTo(copy);
            byte[] data = copy.ToArray();
            PdfBlockStream source = new PdfBlockStream(data);
            source.Position = 0;
            CosObjectParser parser = new CosObjectParser(source);
            ContentStreamLexer lexer = parser.Lexer;
            byte[] buffer = new byte[data.Length + 16];
            List<PdfCosObject> operands = new List<PdfCosObject>();
            long segmentStart = 0;
            bool dropSegment = false;
            bool drop = skipBatesArtifacts && RemoveBatesNumbers;

            while (source.Position < data.Length)
            {
                ContentTokenType token;
                int count = lexer.ReadToken(buffer, out token);
                if (count < 0)
                {
                    continue;
                }

                switch (token)
                {
                    case ContentTokenType.ArrayStart:
                        operands.Add(parser.ParseArray(buffer, 0L, 0));
                        continue;
                    case ContentTokenType.DictionaryStart:
                        Dictionary<PdfCosName, PdfCosObject> entries = parser.ParseDictionaryEntries(buffer, 0L, 0);
                        operands.Add(entries != null ? new PdfCosDictionary(entries) : null);
                        continue;
                    case ContentTokenType.Name:
                        operands.Add(new PdfCosName("/" + Encoding.ASCII.GetString(buffer, 0, count)));
                        continue;
                    case ContentTokenType.Integer:
                    case ContentTokenType.Real:
                        operands.Add(new PdfCosNumber(PdfValueConverter.ParseNumber(buffer, 0, count)));
                        continue;
                    case ContentTokenType.String:
                        operands.Add(new PdfCosString(PdfValueConverter.BytesToText(buffer, 0, count)));
                        continue;
                    case ContentTokenType.True:
                    case ContentTokenType.False:
                    case ContentTokenType.Null:
                        operands.Add(null);
                        continue;
                    case ContentTokenType.EndOfInput:
                    case ContentTokenType.Invalid:
                        if (count == 0)
                        {
                            continue;
                        }
                        break;
                }

                if (count == 0)
                {
                    continue;
                }

                string op = Encoding.ASCII.GetString(buffer, 0, count);
                if (op == "BI")
                {
                    // The inline image dictionary and data are kept with the BI operator as one
                    // segment, ended by EI.
                    continue;
                }
                if (op == "ID")
                {
                    source.Position = FindEndOfInlineImage(data, (int)source.Position);
                }

                bool inside = batesDepth > 0;
                bool begins = false;
                if (op == "BDC")
                {
                    if (inside)
                    {
                        batesDepth++;
                    }
                    else if (IsBatesArtifact(operands))
                    {
                        batesDepth = 1;
                        begins = true;
                    }
                }
                else if (op == "BMC")
                {
                    if (inside)
                    {
                        batesDepth++;
                    }
                }
                else if (op == "EMC")
                {
                    if (inside)
                    {
                        batesDepth--;
                    }
                }

                dropSegment = drop && (inside || begins);
                long end = source.Position;
                if (writeOutput && OutputStream != null && !dropSegment)
                {
                    OutputStream.Write(data, (int)segmentStart, (int)(end - segmentStart));
                }
                segmentStart = end;
                operands.Clear();
            }

            if (writeOutput && OutputStream != null && segmentStart < data.Length && !(drop && batesDepth > 0))
            {
                OutputStream.Write(data, (int)segmentStart, (int)(data.Length - segmentStart));
            }
        }

        /// <summary>
        /// Ends a parse run over all content streams of a page; an artifact left open by the last
        /// stream is closed.
        /// </summary>
        internal void HandleEndParsing()
        {
            batesDepth = 0;
        }

        private bool IsBatesArtifact(List<PdfCosObject> operands)
        {
            if (operands.Count < 2)
            {
                return false;
            }
            PdfCosName tag = operands[operands.Count - 2] as PdfCosName;
            if (tag == null || tag.Value != "/Artifact")
            {
                return false;
            }
            PdfCosDictionary properties = operands[operands.Count - 1] as PdfCosDictionary;
            PdfCosName propertiesName = operands[operands.Count - 1] as PdfCosName;
            if (properties == null && propertiesName != null && Context != null)
            {
                PdfCosDictionary resources = Context[PdfNames.Resources] as PdfCosDictionary;
                PdfCosDictionary named = resources != null ? resources["/Properties"] as PdfCosDictionary : null;
                properties = named != null ? named[propertiesName] as PdfCosDictionary : null;
            }
            PdfCosName subtype = properties != null ? properties[PdfNames.Subtype] as PdfCosName : null;
            if (subtype == null || subtype.Value != "/BatesN")
            {
                return false;
            }
            PdfCosString contents = properties[PdfNames.Contents] as PdfCosString;
            batesNumbers.Add(contents != null ? contents.Value : "");
            return true;
        }

        /// <summary>
        /// Returns the position just after the EI that ends the inline image data starting at
        /// <paramref name="position"/> (EI must stand between white space or at the end).
        /// </summary>
        private static long FindEndOfInlineImage(byte[] data, int position)
        {
            for (int i = position + 1; i + 1 < data.Length; i++)
            {
                if (data[i] == (byte)'E' && data[i + 1] == (byte)'I' && IsWhite(data[i - 1])
                    && (i + 2 == data.Length || IsWhite(data[i + 2])))
                {
                    return i + 2;
                }
            }
            return data.Length;
        }

        private static bool IsWhite(byte value)
        {
            return value == 0x20 || value == 0x0A || value == 0x0D || value == 0x09 || value == 0x0C || value == 0x00;
        }
    }
}
