/*
 * Stamps a Bates number on each page of a document, reads the last stamped number back from a
 * page's content, and strips the stamp from a page. Writing draws the text inside an /Artifact
 * marked-content block tagged with a BatesN pagination dictionary, and records a PieceInfo entry
 * whose Private name is /BatesN. Reading and removing both run the page's content streams through
 * BatesNumberArtifactParser. Removing then clears each PieceInfo entry marked /BatesN on the page
 * and in its form XObjects, content first and PieceInfo second.
 */
using System;
using Mivoza.Pdf;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Content
{
    public class PdfBatesNumber
    {
        #region PdfBatesNumber()

        /// <summary>
        /// The internal constructor keeps code outside the assembly from creating instances; every
        /// other member is static.
        /// </summary>
        internal PdfBatesNumber()
        {
        }

        #endregion

        #region WriteBatesNumber()

        public static void WriteBatesNumber(PdfFixedDocument document, PdfBatesNumberProvider batesNumberProvider, PdfBatesNumberAppearance batesNumberAppearance)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            if (batesNumberProvider == null)
            {
                throw new ArgumentNullException("batesNumberProvider");
            }

            if (batesNumberAppearance == null)
            {
                throw new ArgumentNullException("batesNumberAppearance");
            }

            // One properties dictionary is reused for every page. Only its Contents entry changes,
            // set to that page's text before the marked content begins.
            var properties = new PdfCosDictionary();
            properties[PdfNames.Type] = PdfNames.Pagination;
            properties[PdfNames.Subtype] = PdfNames.BatesN;

            // The provider's XML is built once and stored as DocSettings on every page.
            var project = batesNumberProvider.ToXml();

            for (var i = 0; i < document.Pages.Count; i++)
            {
                // Pages are counted from zero here, so the first page gets FormatBatesNumber(0).
                var message = batesNumberProvider.FormatBatesNumber(i);

                var stringAppearenceOptions = new PdfStringAppearanceOptions(batesNumberAppearance.Font, null, batesNumberAppearance.Brush);
                var stringLayoutOptions = new PdfStringLayoutOptions();
                stringLayoutOptions.X = batesNumberAppearance.Location.X;
                stringLayoutOptions.Y = batesNumberAppearance.Location.Y;
                stringLayoutOptions.HorizontalAlign = batesNumberAppearance.HorizontalAlign;
                stringLayoutOptions.VerticalAlign = batesNumberAppearance.VerticalAlign;

                properties[PdfNames.Contents] = new PdfCosString(message);

                // The drawn text is wrapped in an /Artifact block carrying the properties, and
                // this is the marked content the reading and removing parser is run against.
                document.Pages[i].Graphics.BeginMarkedContent("/Artifact", properties);
                document.Pages[i].Graphics.DrawString(message, stringAppearenceOptions, stringLayoutOptions);
                document.Pages[i].Graphics.EndMarkedContent();

                // A missing PieceInfo is created and attached to the page before the Bates entry
                // is added.
                var pieceInfo = document.Pages[i].CosDictionary[PdfNames.PieceInfo] as PdfCosDictionary;

                if (pieceInfo == null)
                {
                    pieceInfo = new PdfCosDictionary();
                    document.Pages[i].CosDictionary[PdfNames.PieceInfo] = pieceInfo;
                }

                var batesInfo = new PdfCosDictionary();
                
                // The key is fixed, so writing again replaces the page's earlier entry instead of
                // adding a second one.
                pieceInfo["/MIVOZAPDF:BatesNumber"] = batesInfo;

                // The timestamp is the local time of the write. Private /BatesN is the marker that
                // ClearBatesPieceInfo matches.
                batesInfo["/LastModified"] = new PdfCosString(PdfValueConverter.ToPdfDate(DateTime.Now));
                batesInfo["/Private"] = new PdfCosName("/BatesN");
                batesInfo["/DocSettings"] = new PdfCosString(project);
            }
        }

        #endregion

        #region ReadBatesNumber()

        public static string ReadBatesNumber(PdfPage page)
        {
            var result = "";
            // Only a Contents array is searched; when Contents is absent or is a single stream,
            // the result is an empty string.
            var contents = page.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
            if (contents != null)
            {
                // One parser reads all the streams in order, so numbers found in earlier streams
                // stay in its list.
                var parser = new BatesNumberArtifactParser();
                parser.Context = page.ContentStreamContainer;
                for (var i = 0; i < contents.Length; i++)
                {
                    var stream = contents[i] as PdfCosStream;
                    if (stream != null)
                    {
                        // The raw stream's position is saved before decoding and put back
                        // afterwards, so parsing leaves it where it was.
                        var position = stream.InternalStream.Position;
                        parser.ParseContent(stream.DecodedStream, false, false);
                        stream.InternalStream.Position = position;
                    }
                }

                // After HandleEndParsing, the last number in the list is returned; if none was
                // found, the result stays empty.
                parser.HandleEndParsing();
                if (parser.BatesNumbers.Count > 0)
                {
                    result = parser.BatesNumbers[parser.BatesNumbers.Count - 1];
                }
            }

            return result;
        }

        #endregion

        #region RemoveBatesNumber()

        public static void RemoveBatesNumber(PdfPage page)
        {
            RemoveBatesNumberContent(page);
            ClearBatesPieceInfo(page.CosDictionary);
        }

        #endregion

        #region RemoveBatesNumberContent()

        private static void RemoveBatesNumberContent(PdfPage page)
        {
            var contents = page.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
            if (contents != null)
            {
                var parser = new BatesNumberArtifactParser();
                parser.Context = page.ContentStreamContainer;
                // With RemoveBatesNumbers set, the parser's OutputStream becomes the new content
                // of whatever it parsed.
                parser.RemoveBatesNumbers = true;
                var buffer = new PdfBlockStream();
                var i = 0;
                var firstIndex = -1;
                var pendingCount = 0;
                // Runs of consecutive streams whose IsWrittenByLibrary is false are merged into one
                // buffer, and each run is rewritten as one compressed stream when the next stream
                // with IsWrittenByLibrary set, or the end of the array, is reached.
                do
                {
                    var stream = contents[i] as PdfCosStream;
                    if (stream != null)
                    {
                        if (!stream.IsWrittenByLibrary)
                        {
                            if (firstIndex == -1)
                            {
                                firstIndex = i;
                            }

                            stream.DecodedStream.WriteTo(buffer);
                            pendingCount++;
                        }
                        else
                        {
                            // A Position above zero means a run has been gathered, because each
                            // WriteTo moves the position forward.
                            if (buffer.Position > 0)
                            {
                                buffer.Position = 0;
                                parser.OutputStream = new PdfBlockStream();
                                parser.ParseContent(buffer, true, true);
                                parser.OutputStream.Position = 0;
                                stream = new PdfCosStream();
                                stream[PdfNames.Filter] = PdfNames.FlateDecode;
                                stream.InternalStream = StreamFilters.FlateEncode(parser.OutputStream);

                                while (pendingCount > 0)
                                {
                                    contents.RemoveAt(firstIndex);
                                    pendingCount--;
                                }

                                // Example: with [A, B, C] where only C was written by the library,
                                // A and B become merged stream M at index 0, giving [M, C]. i is
                                // reset to 0 and the i++ below moves it to 1, so C itself is
                                // handled on the next pass after the buffer is emptied.
                                contents.Insert(firstIndex, stream);
                                i = firstIndex;
                                firstIndex = -1;
                                buffer.SetLength(0);
                            }
                            else
                            {
                                parser.OutputStream = new PdfBlockStream();
                                parser.ParseContent(stream.DecodedStream, true, true);
                                parser.OutputStream.Position = 0;
                                // A stream with a Filter entry gets Flate-encoded output; a stream
                                // without one gets the output as it is.
                                if (stream[PdfNames.Filter] != null)
                                {
                                    stream.InternalStream = StreamFilters.FlateEncode(parser.OutputStream);
                                }
                                else
                                {
                                    stream.InternalStream = (parser.OutputStream);
                                }
                            }
                        }
                    }

                    i++;
                } while (i < contents.Length);

                // A run that reaches the end of the array has no library stream after it, so it is
                // merged here in the same way.
                if (buffer.Position > 0)
                {
                    buffer.Position = 0;
                    parser.OutputStream = new PdfBlockStream();
                    parser.ParseContent(buffer, true, true);
                    parser.OutputStream.Position = 0;
                    var merged = new PdfCosStream();
                    merged[PdfNames.Filter] = PdfNames.FlateDecode;
                    merged.InternalStream = StreamFilters.FlateEncode(parser.OutputStream);
                    while (pendingCount > 0)
                    {
                        contents.RemoveAt(firstIndex);
                        pendingCount--;
                    }

                    contents.Insert(firstIndex, merged);
                    buffer.SetLength(0);
                }
            }
        }

        #endregion

        #region ClearBatesPieceInfo()

        private static void ClearBatesPieceInfo(PdfCosDictionary dictionary)
        {
            // Entries whose Private value is /BatesN are removed by assigning null, whatever their
            // key, so stamps recorded under other keys are cleared too.
            var pieceInfo = dictionary[PdfNames.PieceInfo] as PdfCosDictionary;
            if (pieceInfo != null)
            {
                var pieceKeys = pieceInfo.Keys;
                foreach (var pieceKey in pieceKeys)
                {
                    var pieceData = pieceInfo[pieceKey] as PdfCosDictionary;
                    if (pieceData != null)
                    {
                        var privateName = pieceData.GetStringValue("/Private", "");
                        if (privateName == "/BatesN")
                        {
                            pieceInfo[pieceKey] = null;
                        }
                    }
                }
            }

            // Form XObjects in the resources get the same treatment recursively, so forms nested
            // inside forms are searched as well.
            var resources = dictionary[PdfNames.Resources] as PdfCosDictionary;
            if (resources != null)
            {
                var xObjects = resources[PdfNames.XObject] as PdfCosDictionary;
                if (xObjects != null)
                {
                    var xObjectKeys = xObjects.Keys;
                    foreach (var xObjectKey in xObjectKeys)
                    {
                        var xObject = xObjects[xObjectKey] as PdfCosDictionary;
                        if (xObject != null)
                        {
                            var subtype = xObject.GetStringValue("/Subtype", "");
                            if (subtype == "/Form")
                            {
                                ClearBatesPieceInfo(xObject);
                            }
                        }
                    }
                }
            }
        }

        #endregion
    }
}
