/*
 * Pulls content out of one PDF page: visual objects, images, one optional content group, text
 * fragments, plain text, words, search matches and content stream operators. Most extractors read
 * the page's Contents entry as an array of streams and feed the decoded bytes to a parsing
 * manager; if that entry is not an array they return an empty collection, or null for optional
 * content. Coordinates produced by the managers are then mapped back through PageCoordinateHelper.
 * Text fragments extracted by ExtractTextFragmentsCore feed ExtractText and SearchText, and
 * ExtractWords is a regex search over that text, so all three share the two layout factors below.
 */
namespace Mivoza.Pdf.Content
{
    using System;
    using System.Collections.Generic;
    using Mivoza.Pdf.Core;
    using Mivoza.Pdf.Core.Cos;
    using Mivoza.Pdf.Core.Encodings;
    using Mivoza.Pdf.Graphics;
    using Mivoza.Pdf.Graphics.Operators;
    using Mivoza.Pdf.Pcl;
    using Mivoza.Pdf.Transforms;

    using System.Text;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Represents PDF page content extractor.
    /// </summary>
    public class PdfContentExtractor
    {
        /// <summary>
        /// Page set once by the constructor; every extractor reads its ContentStreamContainer for
        /// the Contents array, resources and page boxes.
        /// </summary>
        private PdfPage m_Page;

        /// <summary>
        /// Created once per extractor and handed by reference to each visual or text extraction
        /// context, so encodings added through Encodings apply to every later call.
        /// </summary>
        private PdfEncodingCollection m_EncodingCollection;

        /// <summary>
        /// Line-break threshold as a fraction of the current fragment's transformed font size. With
        /// a 12-unit font, fragments whose first corners differ in Y by more than 3.6 are treated
        /// as separate lines.
        /// </summary>
        private double m_WordHeigthFactor = 0.3;

        /// <summary>
        /// Word-gap threshold as a fraction of the font size. With a 12-unit font, a horizontal gap
        /// wider than 1.536 between consecutive fragments gets a separating space.
        /// </summary>
        private double m_WordWidthFactor = 0.128;

        /// <summary>
        /// Creates new PDF content extractor instance.
        /// </summary>
        /// <param name="page">PDF page to extract content from.</param>
        public PdfContentExtractor(PdfPage page)
        {
            this.m_Page = page;
            this.m_EncodingCollection = new PdfEncodingCollection();
        }

        /// <summary>
        /// Provides access to font encodings used in content extraction.
        /// </summary>
        public PdfEncodingCollection Encodings
        {
            get
            {
                return this.m_EncodingCollection;
            }
        }

        /// <summary>
        /// Parses each stream in the Contents array in order through a single parser, so parser
        /// state carries over from one stream to the next, and signals end of parsing once after
        /// the last stream. Nothing is stored on the extractor.
        /// </summary>
        internal void ParsePageContent()
        {
            PdfCosArray array = this.m_Page.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
            if (array != null)
            {
                PdfContentParser parser = new PdfContentParser();

                for (Int32 i = 0; i < array.Length; i++)
                {
                    PdfCosStream stream = array[i] as PdfCosStream;
                    if (stream != null)
                    {
                        parser.ParseContent(stream.DecodedStream, false, false);
                    }
                }

                parser.HandleEndParsing();
            }
        }

        /// <summary>
        /// Extracts list of visual objects from page content.
        /// </summary>
        /// <param name="includeImageData">Indicates whether image data should be included in visual image objects.</param>
        /// <returns>List of visual objects.</returns>
        public PdfVisualObjectCollection ExtractVisualObjects(Boolean includeImageData)
        {
            // Leaves graphic containers out of the result list.
            return ExtractVisualObjects(includeImageData, false);
        }

        /// <summary>
        /// Extracts list of visual objects from page content.
        /// </summary>
        /// <param name="includeImageData">Indicates whether image data should be included in visual image objects.</param>
        /// <param name="keepGraphicContainers">Indicates whether visual objects extracted from form XObject and other composite graphics objects should be included in result list.</param>
        /// <returns>List of visual objects.</returns>
        public PdfVisualObjectCollection ExtractVisualObjects(Boolean includeImageData, Boolean keepGraphicContainers)
        {
            // Uses a fresh context, so no options set by the caller apply.
            return ExtractVisualObjects(includeImageData, keepGraphicContainers, new PdfContentExtractionContext());
        }

        /// <summary>
        /// Extracts list of visual objects from page content.
        /// </summary>
        /// <param name="includeImageData">Indicates whether image data should be included in visual image objects.</param>
        /// <param name="keepGraphicContainers">Indicates whether visual objects extracted from form XObject and other composite graphics objects should be included in result list.</param>
        /// <param name="context">Content extration context.</param>
        /// <returns>List of visual objects.</returns>
        public PdfVisualObjectCollection ExtractVisualObjects(Boolean includeImageData, Boolean keepGraphicContainers, PdfContentExtractionContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            // Returned as is when Contents is not an array, so callers always get a collection,
            // possibly empty.
            PdfVisualObjectCollection graphicObjects = new PdfVisualObjectCollection(new List<PdfVisualObject>());

            PdfCosArray array = this.m_Page.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
            if (array != null)
            {
                GraphicsStateManager manager = new GraphicsStateManager();

                // The caller's context is modified here and keeps the page, encodings and flags
                // after the call returns.
                context.InternalContext.Page = this.m_Page.ContentStreamContainer;
                context.InternalContext.EncodingCollection = this.m_EncodingCollection;
                context.InternalContext.IncludeImageData = includeImageData;
                context.InternalContext.KeepGraphicContainers = keepGraphicContainers;

                manager.Context = context.InternalContext;

                // All content streams are joined into one buffer and parsed once. This lets
                // graphics state and operators that continue across stream boundaries be seen as
                // one sequence.
                PdfBlockStream contentStream = new PdfBlockStream();

                for (Int32 i = 0; i < array.Length; i++)
                {
                    PdfCosStream stream = array[i] as PdfCosStream;
                    if (stream != null)
                    {
                        // The raw stream's position is saved before decoding and put back
                        // afterwards, so reading DecodedStream leaves the stream where it was.
                        Int64 pos = stream.InternalStream.Position;

                        stream.DecodedStream.WriteTo(contentStream);
                        stream.InternalStream.Position = pos;
                        // A newline after each stream keeps the last token of one stream from
                        // running into the first token of the next. For example, "Q" followed by
                        // "q" would otherwise read as "Qq".
                        contentStream.WriteByte((Byte)'\n');
                    }
                }

                contentStream.Position = 0;

                manager.ParseContent(contentStream, true, true);

                // Coordinates are converted in place on the manager's list before it is wrapped
                // for the caller.
                this.FixVisualObjects(manager.VisualObjects);

                graphicObjects = new PdfVisualObjectCollection(manager.VisualObjects);
            }

            return graphicObjects;
        }

        /// <summary>
        /// Converts every corner and point of the extracted objects, in place, from user space to
        /// unnormalized user space for this page. Form XObject children are handled by recursion.
        /// Text fragment corners are rebuilt from their converted glyphs, and rectangle path items
        /// are reordered to minimum and maximum corners. Objects of any other type are left
        /// unchanged.
        /// </summary>
        private void FixVisualObjects(IList<PdfVisualObject> visualObjects)
        {
            for (Int32 i = 0; i < visualObjects.Count; i++)
            {
                if (visualObjects[i].Type == PdfVisualObjectType.Image)
                {
                    PdfImageVisualObject img = visualObjects[i] as PdfImageVisualObject;

                    for (Int32 j = 0; j < img.Image.ImageCorners.Length; j++)
                    {
                        img.Image.ImageCorners[j] = PageCoordinateHelper.UserToUnnormalizedUser(img.Image.ImageCorners[j], this.m_Page);
                    }
                }
                else if (visualObjects[i].Type == PdfVisualObjectType.FormXObject)
                {
                    PdfFormXObjectVisualObject form = visualObjects[i] as PdfFormXObjectVisualObject;

                    for (Int32 j = 0; j < form.FormXObjectCorners.Length; j++)
                    {
                        form.FormXObjectCorners[j] = PageCoordinateHelper.UserToUnnormalizedUser(form.FormXObjectCorners[j], this.m_Page);
                    }

                    // Nested objects are converted by the same rules, at any nesting depth.
                    this.FixVisualObjects(form.VisualObjects);
                }
                else if (visualObjects[i].Type == PdfVisualObjectType.Text)
                {
                    PdfTextVisualObject txt = visualObjects[i] as PdfTextVisualObject;

                    PdfTextFragment frag = txt.TextFragment;

                    for (Int32 j = 0; j < frag.Glyphs.Count; j++)
                    {
                        PdfTextGlyph glyph = frag.Glyphs[j];

                        for (Int32 k = 0; k < glyph.GlyphCorners.Length; k++)
                        {
                            glyph.GlyphCorners[k] = PageCoordinateHelper.UserToUnnormalizedUser(glyph.GlyphCorners[k], this.m_Page);
                        }
                    }

                    // Corners 0 and 3 come from the first glyph and corners 1 and 2 from the last
                    // glyph, so the box spans the whole fragment. A fragment with no glyphs keeps
                    // its corners as they were.
                    if (frag.Glyphs.Count > 0)
                    {
                        frag.FragmentCorners[0] = frag.Glyphs[0].GlyphCorners[0];
                        frag.FragmentCorners[1] = frag.Glyphs[frag.Glyphs.Count - 1].GlyphCorners[1];
                        frag.FragmentCorners[2] = frag.Glyphs[frag.Glyphs.Count - 1].GlyphCorners[2];
                        frag.FragmentCorners[3] = frag.Glyphs[0].GlyphCorners[3];
                    }
                }
                else if (visualObjects[i].Type == PdfVisualObjectType.Path)
                {
                    PdfPathVisualObject path = visualObjects[i] as PdfPathVisualObject;

                    for (Int32 j = 0; j < path.PathItems.Count; j++)
                    {
                        if (path.PathItems[j].Points != null)
                        {
                            for (Int32 k = 0; k < path.PathItems[j].Points.Length; k++)
                            {
                                path.PathItems[j].Points[k] = PageCoordinateHelper.UserToUnnormalizedUser(path.PathItems[j].Points[k], this.m_Page);
                            }
                        }

                        // After conversion the two rectangle points are reordered so that
                        // Points[0] holds the smaller X and Y and Points[1] the larger. For
                        // example, (100,50) and (20,80) become (20,50) and (100,80). This step
                        // reads two entries from Points.
                        if (path.PathItems[j].Type == PdfPathItemType.Rectangle)
                        {
                            PdfPoint start = new PdfPoint(Math.Min(path.PathItems[j].Points[0].X, path.PathItems[j].Points[1].X), Math.Min(path.PathItems[j].Points[0].Y, path.PathItems[j].Points[1].Y));
                            PdfPoint end = new PdfPoint(Math.Max(path.PathItems[j].Points[0].X, path.PathItems[j].Points[1].X), Math.Max(path.PathItems[j].Points[0].Y, path.PathItems[j].Points[1].Y));
                            path.PathItems[j].Points[0] = start;
                            path.PathItems[j].Points[1] = end;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Extracts list of images from page content.
        /// </summary>
        /// <param name="includeImageData">Indicates whether image data should be included in visual image objects.</param>
        /// <returns>List of images.</returns>
        public PdfVisualImageCollection ExtractImages(Boolean includeImageData)
        {
            // Images are collected by parsing each stream separately through one shared image
            // manager, with no extraction context and no encodings. End of parsing is signalled
            // once after the last stream.
            PdfVisualImageCollection images = new PdfVisualImageCollection(new List<PdfVisualImage>());

            PdfCosArray array = this.m_Page.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
            if (array != null)
            {
                PdfImageManager imageManager = new PdfImageManager();

                imageManager.IncludeImageData = includeImageData;
                imageManager.Context = this.m_Page.ContentStreamContainer;

                for (Int32 i = 0; i < array.Length; i++)
                {
                    PdfCosStream stream = array[i] as PdfCosStream;
                    if (stream != null)
                    {
                        Int64 pos = stream.InternalStream.Position;

                        imageManager.ParseContent(stream.DecodedStream, false, false);
                        stream.InternalStream.Position = pos;
                    }
                }

                imageManager.HandleEndParsing();

                // Image corners are converted after all streams are parsed, using the same page
                // mapping as FixVisualObjects.
                for (Int32 i = 0; i < imageManager.ImageCollection.Count; i++)
                {
                    for (Int32 j = 0; j < imageManager.ImageCollection[i].ImageCorners.Length; j++)
                    {
                        imageManager.ImageCollection[i].ImageCorners[j] = PageCoordinateHelper.UserToUnnormalizedUser(imageManager.ImageCollection[i].ImageCorners[j], this.m_Page);
                    }
                }

                images = new PdfVisualImageCollection(imageManager.ImageCollection);
            }

            return images;
        }

        /// <summary>
        /// Extracts page optional content group from paged content.
        /// </summary>
        /// <param name="ocgName">Name of optional content group.</param>
        /// <returns>Page optional content. May be <b>null</b> if no optional content found.</returns>
        public PdfPageOptionalContent ExtractOptionalContentGroup(String ocgName)
        {
            // Stays null when Contents is not an array or when the manager wrote no bytes for the
            // named group.
            PdfPageOptionalContent optionalContent = null;

            PdfCosArray array = this.m_Page.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
            if (array != null)
            {
                OptionalContentGroupManager manager = new OptionalContentGroupManager();

                manager.OptionalContentGroupName = ocgName;
                manager.Context = this.m_Page.ContentStreamContainer;

                for (Int32 i = 0; i < array.Length; i++)
                {
                    PdfCosStream stream = array[i] as PdfCosStream;
                    if (stream != null)
                    {
                        Int64 pos = stream.InternalStream.Position;

                        manager.ParseContent(stream.DecodedStream, false, false);
                        stream.InternalStream.Position = pos;
                    }
                }

                manager.HandleEndParsing();

                // Builds a standalone page dictionary around the group's content. The content
                // stream is a clone of the manager's buffer and is marked FlateDecode, its
                // resources come from the manager, and its MediaBox, CropBox and Rotate are copied
                // from the source page so the geometry matches.
                if (manager.OptionalContent.Length > 0)
                {
                    manager.OptionalContent.Position = 0;
                    PdfCosStream content = new PdfCosStream();
                    content.InternalStream = PdfStreamHelper.CloneStream(manager.OptionalContent);
                    content[PdfNames.Filter] = PdfNames.FlateDecode;

                    PdfCosDictionary page = new PdfCosDictionary();
                    page[PdfNames.Contents] = content;
                    page[PdfNames.Resources] = manager.OptionalContentGroupPage;
                    page[PdfNames.MediaBox] = this.m_Page.ContentStreamContainer[PdfNames.MediaBox];
                    page[PdfNames.CropBox] = this.m_Page.ContentStreamContainer[PdfNames.CropBox];
                    page[PdfNames.Rotate] = this.m_Page.ContentStreamContainer[PdfNames.Rotate];

                    optionalContent = new PdfPageOptionalContent(page);
                }
            }

            return optionalContent;
        }

        /// <summary>
        /// Extracts list of text fragments from content.
        /// </summary>
        /// <returns>List of text fragments.</returns>
        public PdfTextFragmentCollection ExtractTextFragments()
        {
            return ExtractTextFragments(new PdfContentExtractionContext());
        }

        /// <summary>
        /// Extracts list of text fragments from content.
        /// </summary>
        /// <param name="context">Content extration context.</param>
        /// <returns>List of text fragments.</returns>
        public PdfTextFragmentCollection ExtractTextFragments(PdfContentExtractionContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            // The public fragment extraction uses TextContentManager, while ExtractText goes
            // through the base PdfContentManager.
            return ExtractTextFragmentsCore<TextContentManager>(context);
        }

        /// <summary>
        /// Shared text pipeline. It derives working bounds when visual bounds are set, joins and
        /// parses the streams with manager type T, drops fragments left without glyphs, then
        /// converts glyph corners using the crop box (or the media box) and the page rotation, and
        /// recomputes each fragment's corners.
        /// </summary>
        private PdfTextFragmentCollection ExtractTextFragmentsCore<T>(PdfContentExtractionContext userContext) where T : PdfContentManager, new()
        {
            PdfTextFragmentCollection fragments = new PdfTextFragmentCollection(new List<PdfTextFragment>());

            PdfCosArray array = this.m_Page.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
            if (array != null)
            {
                if (userContext.m_Context.TextExtractionOptions != null && userContext.m_Context.TextExtractionOptions.VisualExtractionBounds != null)
                {
                    // WorkingBounds is stored on the caller's options object and stays there after
                    // the call returns.
                    userContext.m_Context.TextExtractionOptions.WorkingBounds = userContext.m_Context.TextExtractionOptions.VisualExtractionBounds.InverseTransform(this.m_Page);
                }

                // The new() constraint lets each call create its own manager, so no parsing state
                // is shared between calls.
                T txt = new T();

                userContext.m_Context.Page = this.m_Page.ContentStreamContainer;
                userContext.m_Context.EncodingCollection = this.m_EncodingCollection;

                txt.Context = userContext.m_Context;

                PdfBlockStream contentStream = new PdfBlockStream();

                for (Int32 i = 0; i < array.Length; i++)
                {
                    PdfCosStream stream = array[i] as PdfCosStream;
                    if (stream != null)
                    {
                        Int64 pos = stream.InternalStream.Position;

                        stream.DecodedStream.WriteTo(contentStream);
                        stream.InternalStream.Position = pos;
                        contentStream.WriteByte((Byte)'\n');
                    }
                }

                contentStream.Position = 0;

                txt.ParseContent(contentStream, true, true);

                if (userContext.m_Context.TextExtractionOptions != null && userContext.m_Context.TextExtractionOptions.VisualExtractionBounds != null)
                {
                    // Iterating backwards keeps RemoveAt from shifting fragments that have not
                    // been checked yet.
                    for (Int32 i = txt.Fragments.Count - 1; i >= 0; i--)
                    {
                        if (txt.Fragments[i].Glyphs.Count == 0)
                        {
                            txt.Fragments.RemoveAt(i);
                        }
                    }
                }

                fragments = new PdfTextFragmentCollection(txt.Fragments);

                // Pages without a crop box fall back to the media box for the conversion bounds.
                PdfStandardRectangle cropBox = this.m_Page.CropBox;
                if (cropBox == null)
                {
                    cropBox = this.m_Page.MediaBox;
                }

                // Bounds and rotation are read once here and then passed to the conversion for
                // every glyph corner.
                Int32 pageRotation = this.m_Page.Rotation;

                Double xMin = cropBox.LLX;
                Double yMin = cropBox.LLY;
                Double xMax = cropBox.URX;
                Double yMax = cropBox.URY;

                for (Int32 i = 0; i < fragments.Count; i++)
                {
                    PdfTextFragment fragment = fragments[i];

                    for (Int32 j = 0; j < fragment.Glyphs.Count; j++)
                    {
                        PdfTextGlyph glyph = fragment.Glyphs[j];

                        for (Int32 k = 0; k < glyph.GlyphCorners.Length; k++)
                        {
                            PageCoordinateHelper.UserToUnnormalizedUser(glyph.GlyphCorners[k], xMin, yMin, xMax, yMax, pageRotation);
                        }
                    }

                    // Fragment corners are recomputed from the glyphs after the glyphs are
                    // converted.
                    fragment.UpdateCorners();
                }
            }

            return fragments;
        }

        /// <summary>
        /// Extracts text from page content.
        /// </summary>
        /// <returns>All text extracted from page content.</returns>
        public String ExtractText()
        {
            return this.ExtractText(new PdfContentExtractionContext());
        }

        /// <summary>
        /// Extracts text from page content.
        /// </summary>
        /// <param name="context">Content extration context.</param>
        /// <returns>All text extracted from page content.</returns>
        public String ExtractText(PdfContentExtractionContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            // Joins fragments in extraction order; they are not re-sorted by position.
            StringBuilder builder = new StringBuilder();

            PdfTextFragmentCollection fragments = this.ExtractTextFragmentsCore<PdfContentManager>(context);

            for (Int32 i = 0; i < fragments.Count; i++)
            {
                if (i > 0)
                {
                    // The Y gap is measured between the first corners of the previous and current
                    // fragments. With a font size of 10, baselines at 700 and 688 differ by 12,
                    // which is more than 3, so a CRLF is appended.
                    if (Math.Abs(fragments[i - 1].FragmentCorners[0].Y - fragments[i].FragmentCorners[0].Y) > fragments[i].TransformedFontSize * this.m_WordHeigthFactor)
                    {
                        builder.Append("\r\n");
                    }
                    else if (Math.Abs(fragments[i].FragmentCorners[0].X - fragments[i - 1].FragmentCorners[2].X) > fragments[i].TransformedFontSize * this.m_WordWidthFactor)
                    {
                        if (fragments[i].Text.Length == 0 || fragments[i].Text[0] != ' ')
                        {
                            builder.Append(" ");
                        }
                    }
                }

                builder.Append(fragments[i].Text);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Extracts text words from page content.
        /// </summary>
        /// <returns>List of text words.</returns>
        public PdfTextWordCollection ExtractWords()
        {
            return this.ExtractWords(new PdfContentExtractionContext());
        }

        /// <summary>
        /// Extracts text words from page content.
        /// </summary>
        /// <param name="context">Content extration context.</param>
        /// <returns>List of text words.</returns>
        public PdfTextWordCollection ExtractWords(PdfContentExtractionContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            // Bounds filtering is turned off while the page is searched and restored afterwards.
            // The words can then be filtered below using their own corners.
            PdfTextExtractionOptions tmp = context.TextExtractionOptions;

            context.TextExtractionOptions = null;

            // Matches runs of non-whitespace trimmed to word-character edges. For example, in
            // "(hello)," the greedy run backs off to the last word boundary, so the match is
            // "hello".
            PdfTextSearchResultCollection results = this.SearchText(@"(\b[^\s]+\b)", PdfTextSearchOptions.RegExSearch, context);

            context.TextExtractionOptions = tmp;

            List<PdfTextWord> words = new List<PdfTextWord>();

            for (Int32 i = 0; i < results.Count; i++)
            {
                PdfTextWord word = new PdfTextWord(results[i].Text);
                word.TextFragments = results[i].TextFragments;

                words.Add(word);
            }

            if (context.TextExtractionOptions != null && context.TextExtractionOptions.VisualExtractionBounds != null)
            {
                PdfVisualRectangle rct = context.TextExtractionOptions.VisualExtractionBounds;

                Int32 count;

                // Counts how many of a word's corners fall inside the bounds, going backwards so
                // removals are safe. With partial matches allowed, the count stops at the first
                // corner inside.
                for (Int32 i = words.Count - 1; i >= 0; i--)
                {
                    count = 0;

                    for (Int32 j = 0; j < words[i].WordCorners.Length; j++)
                    {
                        if (rct.IsPointInRectangle(words[i].WordCorners[j]))
                        {
                            count++;

                            if (context.TextExtractionOptions.IncludePartialMatches)
                            {
                                break;
                            }
                        }
                    }

                    // A word is kept if at least one corner is inside and partial matches are
                    // allowed, or otherwise only if all four corners are inside. For example, with
                    // partial matches off, a word with three corners inside is removed.
                    if (!(count > 0 && context.TextExtractionOptions.IncludePartialMatches) && count != 4)
                    {
                        words.RemoveAt(i);
                    }
                }
            }

            return new PdfTextWordCollection(words);
        }

        /// <summary>
        /// Finds specific text in page content.
        /// </summary>
        /// <param name="text">Text to search.</param>
        /// <returns>List of search results.</returns>
        public PdfTextSearchResultCollection SearchText(String text)
        {
            // Defaults to a case-insensitive plain text search.
            return this.SearchText(text, PdfTextSearchOptions.CaseInsensitiveSearch);
        }

        /// <summary>
        /// Finds specific text in page content.
        /// </summary>
        /// <param name="text">Text to search.</param>
        /// <param name="searchOptions">Search optioins.</param>
        /// <returns>List of search results.</returns>
        public PdfTextSearchResultCollection SearchText(String text, PdfTextSearchOptions searchOptions)
        {
            return this.SearchText(text, searchOptions, new PdfContentExtractionContext());
        }

        /// <summary>
        /// Finds specific text in page content.
        /// </summary>
        /// <param name="text">Text to search.</param>
        /// <param name="searchOptions">Search optioins.</param>
        /// <param name="context">Content extration context.</param>
        /// <returns>List of search results.</returns>
        public PdfTextSearchResultCollection SearchText(String text, PdfTextSearchOptions searchOptions, PdfContentExtractionContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            List<PdfTextSearchResult> results = new List<PdfTextSearchResult>();

            // Rebuilds the page text the same way as ExtractText, except that a line break becomes
            // one space, or nothing when IgnoreNewLineSpace is set. The start offset of each
            // fragment is recorded so match offsets can be mapped back to fragments.
            StringBuilder pageTextBuilder = new StringBuilder();

            PdfTextFragmentCollection fragments = this.ExtractTextFragments(context);

            // One extra slot holds an end marker after the last fragment's offset.
            Int32[] positions = new Int32[fragments.Count + 1];

            Int32 i = 0;
            for (i = 0; i < fragments.Count; i++)
            {
                if (i > 0)
                {
                    if (Math.Abs(fragments[i - 1].FragmentCorners[0].Y - fragments[i].FragmentCorners[0].Y) > fragments[i].TransformedFontSize * this.m_WordHeigthFactor)
                    {
                        if ((searchOptions & PdfTextSearchOptions.IgnoreNewLineSpace) == 0)
                        {
                            pageTextBuilder.Append(" ");
                        }
                    }
                    else if (Math.Abs(fragments[i].FragmentCorners[0].X - fragments[i - 1].FragmentCorners[2].X) > fragments[i].TransformedFontSize * this.m_WordWidthFactor)
                    {
                        if (fragments[i].Text.Length == 0 || fragments[i].Text[0] != ' ')
                        {
                            pageTextBuilder.Append(" ");
                        }
                    }
                }

                // The offset is recorded after any separator, so a separator character lies
                // between fragments and belongs to no fragment's text.
                positions[i] = pageTextBuilder.Length;

                pageTextBuilder.Append(fragments[i].Text);
            }

            // The end marker is larger than any offset reached in ordinary page text, so the scan
            // below stops without a bounds check.
            positions[i] = 999999999;

            String pageText = pageTextBuilder.ToString();

            List<String> searchStrings = new List<String>();
            List<Int32> searchStringPositions = new List<Int32>();

            // Fills two parallel lists, one with the matched strings and one with their start
            // offsets in pageText.
            this.FindText(pageText, text, searchOptions, searchStrings, searchStringPositions);

            Int32 index = 0;
            String searchString = "";

            for (Int32 j = 0; j < searchStrings.Count; j++)
            {
                index = searchStringPositions[j];
                text = searchStrings[j];
                searchString = text.ToLower();

                i = 0;

                // Finds the first fragment that starts after the match. With positions
                // [0,5,12,end] and a match at 7, i stops at 2, so the fragment index is 1 and the
                // offset within it is 2.
                while (index >= positions[i])
                {
                    i++;
                }

                Int32 fragmentIndex = i - 1;

                Int32 fragmentOffset = index - positions[fragmentIndex];

                Int32 fragmentLength = 0;

                // When glyphs do not map one-to-one to characters, the character offset is turned
                // into a glyph index by adding glyph texts until their length equals the offset.
                // For example, glyph texts "f","fi","x" and offset 3 give glyph 2. Otherwise the
                // offset is used directly as the glyph index.
                if (fragments[fragmentIndex].Glyphs.Count != fragments[fragmentIndex].Text.Length && fragmentOffset > 0)
                {
                    StringBuilder cntBuilder = new StringBuilder();

                    PdfTextGlyphCollection cnts = fragments[fragmentIndex].Glyphs;

                    for (fragmentLength = 0; fragmentLength < cnts.Count; fragmentLength++)
                    {
                        if (fragmentOffset == cntBuilder.Length)
                        {
                            break;
                        }

                        cntBuilder.Append(cnts[fragmentLength].Text);
                    }
                }
                else
                {
                    fragmentLength = fragmentOffset;
                }

                // Glyph index where the current piece of the match begins within the current
                // fragment.
                Int32 tmpFrg = fragmentLength;

                Int32 searchIndex = 0;

                List<PdfTextFragment> resultFragments = new List<PdfTextFragment>();

                // Walks glyphs, finding each glyph's lowercased text in the lowercased match from
                // searchIndex onward, so separator spaces are skipped. For "ab cd" over fragments
                // "ab" and "cd": glyphs a and b bring searchIndex to 2 and the first fragment
                // ends, so glyphs [0,2) are cut; then c is found at 3, d brings searchIndex to 5
                // and the loop ends.
                while (searchIndex < text.Length)
                {
                    String current = fragments[fragmentIndex].Glyphs[fragmentLength].Text.ToLower();

                    searchIndex = searchString.IndexOf(current, searchIndex) + current.Length;

                    fragmentLength++;

                    // Reaching the end of a fragment cuts the piece matched so far and continues
                    // at glyph 0 of the next fragment.
                    if (fragmentLength >= fragments[fragmentIndex].Glyphs.Count)
                    {
                        PdfTextFragment frg = fragments[fragmentIndex].ExtractTextFragment(tmpFrg, fragmentLength - tmpFrg);
                        resultFragments.Add(frg);
                        fragmentIndex++;
                        tmpFrg = 0;
                        fragmentLength = 0;
                    }
                }

                // The final piece is added only when at least one glyph was consumed in the
                // current fragment. A match ending exactly at a fragment end was already added in
                // the loop.
                if (tmpFrg != fragmentLength)
                {
                    PdfTextFragment frg = fragments[fragmentIndex].ExtractTextFragment(tmpFrg, fragmentLength - tmpFrg);
                    resultFragments.Add(frg);
                }

                // In case-insensitive plain search the result text is the lowercased search
                // string; in regex search it is the matched page text.
                PdfTextSearchResult result = new PdfTextSearchResult(text);
                result.TextFragments = new PdfTextFragmentCollection(resultFragments);

                results.Add(result);
            }

            return new PdfTextSearchResultCollection(results);
        }

        /// <summary>
        /// Fills results and positions with each match's text and start offset in pageText.
        /// </summary>
        private void FindText(String pageText, String searchedText, PdfTextSearchOptions searchOptions, List<String> results, List<Int32> positions)
        {
            if ((searchOptions & PdfTextSearchOptions.RegExSearch) == PdfTextSearchOptions.RegExSearch)
            {
                // In regex mode the pattern is used as given with no options, so the
                // case-sensitivity and whole-word flags are not applied.
                Regex regex = new Regex(searchedText, RegexOptions.None);

                MatchCollection matches = regex.Matches(pageText);

                for (Int32 i = 0; i < matches.Count; i++)
                {
                    results.Add(matches[i].Value);
                    positions.Add(matches[i].Index);
                }

                return;
            }

            // Lowercasing both strings makes the search case-insensitive, and the stored match
            // strings are lowercase as well.
            if ((searchOptions & PdfTextSearchOptions.CaseSensitiveSearch) == 0)
            {
                pageText = pageText.ToLower();
                searchedText = searchedText.ToLower();
            }

            // An empty search string gives no plain text matches.
            if (searchedText.Length == 0)
            {
                return;
            }

            Boolean search = true;

            // Matches do not overlap: each new search starts after the end of the previous match.
            // Searching "aa" in "aaa" finds only offset 0.
            for (Int32 index = pageText.IndexOf(searchedText); index != -1; index = pageText.IndexOf(searchedText, index + searchedText.Length))
            {
                search = true;

                // For a whole-word search, the characters on either side must not be letters or
                // digits, and the text edges count as boundaries. For example, "cat" matches in
                // "cat." but not in "cats".
                if ((searchOptions & PdfTextSearchOptions.WholeWordSearch) == PdfTextSearchOptions.WholeWordSearch)
                {
                    if (index > 0)
                    {
                        search = search && !Char.IsLetterOrDigit(pageText[index - 1]);
                    }

                    if (index + searchedText.Length < pageText.Length)
                    {
                        search = search && !Char.IsLetterOrDigit(pageText[index + searchedText.Length]);
                    }
                }

                if (search)
                {
                    results.Add(searchedText);
                    positions.Add(index);
                }

            }
        }

        /// <summary>
        /// Extracts list of content stream operators from page content.
        /// </summary>
        /// <returns>List of content stream operators.</returns>
        public PdfContentStreamOperatorCollection ExtractContentStreamOperators()
        {
            // Unlike the other extractors, this one does not read the Contents array. It runs a
            // page transformer over the page and returns the operator list collected in the
            // PdfAssistant it passes to ApplyTransform.
            PdfAssistant eventArgs = new PdfAssistant();

            PdfPageTransformer transformer = new PdfPageTransformer(this.m_Page);

            transformer.ApplyTransform(eventArgs);

            return eventArgs.StreamOperatorList;
        }
    }
}
