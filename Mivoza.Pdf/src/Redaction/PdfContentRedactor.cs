using System;
using System.Collections.Generic;
using Mivoza.Pdf.Annotations;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Redaction
{
	///<summary>
	///<para>Deletes page content.</para>
	///</summary>
	public class PdfContentRedactor
	{
		#region Fields

		///<summary>
		///<para>Manipulated PdfPage.</para>
		///</summary>
		private PdfPage _page;

		///<summary>
		///<para>"Current" redaction-areas.</para>
		///</summary>
		private List<PdfStandardRectangle> _fillerSources;

		///<summary>
		///<para>Corresponding areas color</para>
		///</summary>
		private List<PdfColor> _colorCollection;

		///<summary>
		///<para>Redact options</para>
		///</summary>
		private List<PdfContentRedactType> _contentRedactType;

		///<summary>
		///<para>Partial character inclusion flags of the corresponding redaction areas.</para>
		///</summary>
		private List<bool> _includePartialCharacters;

		///<summary>
		///<para>Defines whether BeginRedaction has been called and ApplyRedaction is pending.</para>
		///</summary>
		private bool _isWaiting;

		#endregion

		#region Constructors

		///<summary>
		///<para>Creates new PdfContentRedactor object.</para>
		///</summary>
		///<param name="page">The PdfPage to redact burnable content.</param>
		public PdfContentRedactor(PdfPage page)
		{
			_page = page;
			_isWaiting = false;

			_fillerSources = new List<PdfStandardRectangle>();
			_colorCollection = new List<PdfColor>();
			_contentRedactType = new List<PdfContentRedactType>();
			_includePartialCharacters = new List<bool>();
		}
		#endregion

		#region Methods

		///<summary>
		///<para>Initializes PdfContentRedactor before redaction process.</para>
		///</summary>
		public void BeginRedaction()
		{
			_isWaiting = true;
		}

		///<summary>
		///<para>Executes redaction.</para>
		///</summary>
		///<exception cref="System.InvalidOperationException">Redaction has not been initialized.
		///<para>-or-</para>
		///<para>No redaction areas have been created.</para>
		///</exception>
		public void ApplyRedaction()
		{
			// Redaction only runs once BeginRedaction has been called and at least one area has
			// been queued; otherwise this throws and the queued areas stay as they are.
			if (!_isWaiting || _fillerSources.Count == 0)
				throw new InvalidOperationException("Redaction has not been initialized or no redaction areas have been created.");

			// All queued areas are burned in one pass over the content streams, each area using
			// the color, type and partial-character flag stored at the same index in the parallel
			// lists.
			RedactContent(_fillerSources, _colorCollection, _contentRedactType, _includePartialCharacters);

			// Clearing the flag makes the next RedactArea call discard these queued areas before
			// adding its own.
			_isWaiting = false;
		}

		///<summary>
		///<para>Creates redaction area.</para>
		///</summary>
		///<param name="redactionArea">Representing area that should be redacted.</param>
		public void RedactArea(PdfVisualRectangle redactionArea)
		{
			RedactArea(redactionArea, null as PdfColor);
		}

		///<summary>
		///<para>Creates redaction area, filled with color.</para>
		///</summary>
		///<param name="redactionArea">Representing area that should be redacted.</param>
		///<param name="redactionColor">Color, which will fill redaction area.</param>
		public void RedactArea(PdfVisualRectangle redactionArea, PdfColor redactionColor)
		{
			RedactArea(redactionArea, redactionColor, PdfContentRedactType.Text | PdfContentRedactType.Image);
		}

		///<summary>
		///<para>Creates redaction area, filled with color.</para>
		///</summary>
		///<param name="redactionArea">Representing area that should be redacted.</param>
		///<param name="redactionColor">Color, which will fill redaction area.</param>
		///<param name="contentRedactType">Deletes text only, images only or both.</param>
		public void RedactArea(PdfVisualRectangle redactionArea, PdfColor redactionColor, PdfContentRedactType contentRedactType)
		{
			PdfContentRedactionOptions redactionOptions = new PdfContentRedactionOptions();
			redactionOptions.RedactionColor = redactionColor;
			redactionOptions.ContentRedactType = contentRedactType;

			RedactArea(redactionArea, redactionOptions);
		}

		///<summary>
		///<para>Creates redaction area.</para>
		///</summary>
		///<param name="redactionArea">Representing area that should be redacted.</param>
		///<param name="redactionOptions">Defines how content should be redacted.</param>
		///<exception cref="System.ArgumentNullException">redactionOptions is null.</exception>
		public void RedactArea(PdfVisualRectangle redactionArea, PdfContentRedactionOptions redactionOptions)
		{
			if (redactionOptions == null)
				throw new ArgumentNullException("redactionOptions cannot be null.");

			// Outside a Begin/Apply pair each call stands alone, so areas left over from an
			// earlier immediate call are dropped here and never applied twice.
			if (!_isWaiting)
			{
				_fillerSources.Clear();
				_colorCollection.Clear();
				_contentRedactType.Clear();
				_includePartialCharacters.Clear();
			}

			// The visual rectangle is converted to page coordinates before it is stored;
			// RedactContent converts it back with UserToVisualRectangle only when it draws a fill.
			PdfStandardRectangle redactionRect = PageCoordinateHelper.VisualToUserRectangle(redactionArea, _page);
			// The four lists are appended together so that index i always refers to the same area
			// in each of them.
			_fillerSources.Add(redactionRect);
			_colorCollection.Add(redactionOptions.RedactionColor);
			_contentRedactType.Add(redactionOptions.ContentRedactType);
			_includePartialCharacters.Add(redactionOptions.IncludePartialCharacters);

			// Without a pending BeginRedaction the single area is redacted immediately; with one,
			// it waits for ApplyRedaction.
			if (!_isWaiting)
			{
				RedactContent(_fillerSources, _colorCollection, _contentRedactType, _includePartialCharacters);
			}
		}
		#endregion

		#region Annotation Redaction
		///<summary>
		///<para>Redacts all accessible redaction annotations.</para>
		///</summary>
		public void RedactAnnotations()
		{
			List<PdfStandardRectangle> redactionRectangles = new List<PdfStandardRectangle>();
			List<PdfColor> redactionColors = new List<PdfColor>();
			List<PdfContentRedactType> redactTypes = new List<PdfContentRedactType>();
			List<bool> includePartialCharacters = new List<bool>();
			List<PdfRedactionAnnotation> redactionAnnotations = new List<PdfRedactionAnnotation>();

			// Only redaction annotations are collected; all other annotation types on the page are
			// left untouched.
			for (int i = 0; i < _page.Annotations.Count; i++)
			{
				PdfRedactionAnnotation annotation = _page.Annotations[i] as PdfRedactionAnnotation;
				if (annotation != null)
				{
					redactionRectangles.Add(annotation.StandardRectangle);
					// A null color means RedactContent draws no fill; each annotation's appearance
					// stream is drawn over its area afterwards instead.
					redactionColors.Add(null);
					redactTypes.Add(PdfContentRedactType.Text | PdfContentRedactType.Image);
					includePartialCharacters.Add(true);
					redactionAnnotations.Add(annotation);
				}
			}

			// All annotation areas are removed in one pass, before any appearance is drawn, so the
			// content drawn afterwards is not itself redacted.
			RedactContent(redactionRectangles, redactionColors, redactTypes, includePartialCharacters);

			for (int i = 0; i < redactionAnnotations.Count; i++)
			{
				PdfCosStream appearanceStream = redactionAnnotations[i].BuildRedactedAppearance();
				PdfFormXObject formRedactionXobject = new PdfFormXObject(appearanceStream);

				PdfVisualRectangle redactionArea = redactionAnnotations[i].VisualRectangle;
				_page.Graphics.DrawFormXObject(formRedactionXobject, redactionArea.Left, redactionArea.Top, redactionArea.Width, redactionArea.Height);
			}
		}

		///<summary>
		///<para>Redacts supplied redaction annotation.</para>
		///</summary>
		///<param name="redactionAnnotation">Annotation that should be deleted.</param>
		///<exception cref="System.ArgumentNullException">redactionAnnotation is null.</exception>
		///<exception cref="System.ArgumentException">The redaction annotation does not belong the current page.</exception>
		public void RedactAnnotation(PdfRedactionAnnotation redactionAnnotation)
		{
			if (redactionAnnotation == null)
				throw new ArgumentNullException("redactionAnnotation");

			// The area is removed from this page's content, so an annotation from another page
			// would redact the wrong region.
			if (redactionAnnotation.Page != _page)
				throw new ArgumentException("The redaction annotation does not belong to current page.");

			List<PdfStandardRectangle> redactionRectangles = new List<PdfStandardRectangle>();
			redactionRectangles.Add(redactionAnnotation.StandardRectangle);

			List<PdfColor> redactionColors = new List<PdfColor>();
			redactionColors.Add(null);

			List<PdfContentRedactType> redactTypes = new List<PdfContentRedactType>();
			redactTypes.Add(PdfContentRedactType.Text | PdfContentRedactType.Image);

			List<bool> includePartialCharacters = new List<bool>();
			includePartialCharacters.Add(true);

			// Content is removed before the appearance is drawn; in the reverse order the
			// appearance stream would be subject to redaction as well.
			RedactContent(redactionRectangles, redactionColors, redactTypes, includePartialCharacters);

			PdfCosStream appearanceStream = redactionAnnotation.BuildRedactedAppearance();
			PdfFormXObject formRedactionXobject = new PdfFormXObject(appearanceStream);

			PdfVisualRectangle redactionArea = redactionAnnotation.VisualRectangle;
			_page.Graphics.DrawFormXObject(formRedactionXobject, redactionArea.Left, redactionArea.Top, redactionArea.Width, redactionArea.Height);
		}

		#endregion

		#region Redaction

		///<summary>
		///<para>Deletes flagged elements</para>
		///</summary>
		private void RedactContent(List<PdfStandardRectangle> redactionAreas, List<PdfColor> redactionColors,
			List<PdfContentRedactType> redactTypes, List<bool> includePartialCharacters)
		{
			// Redaction is done by parsing and rewriting the page content streams.
			PdfCosArray contents = _page.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
			PdfCosStream singleContent = _page.ContentStreamContainer[PdfNames.Contents] as PdfCosStream;
			
			// If the Contents entry is a single stream rather than an array, that stream is
			// rewritten in place.
			if (contents != null || singleContent != null)
			{
				ContentRedactionRewriter rewriter = new ContentRedactionRewriter();

				RedactionContext redactionContext = new RedactionContext(_page.ContentStreamContainer);
				redactionContext.Rectangles.AddRange(redactionAreas);
				redactionContext.RedactTypes.AddRange(redactTypes);
				redactionContext.PartialFlags.AddRange(includePartialCharacters);
				rewriter.Context = redactionContext;

				PdfBlockStream mergedStream = new PdfBlockStream();
				int index = 0;
				int firstMergedIndex = -1;
				int mergedCount = 0;

				// The body runs once before the length check, so an empty Contents array would
				// index element 0.
				do
				{
					PdfCosStream contentStream = contents != null ? contents[index] as PdfCosStream : singleContent;
					if(contentStream != null)
					{
						// Streams without IsWrittenByLibrary are gathered into one buffer and parsed
						// together when the next stream with IsWrittenByLibrary appears or the last
						// stream is reached.
						if(!contentStream.IsWrittenByLibrary && contents != null && index < contents.Length - 1)
						{
							if(firstMergedIndex == -1)
							{
								firstMergedIndex = index;
							}
							contentStream.DecodedStream.WriteTo(mergedStream); 
							mergedCount++;
							
						}
						else
						{
							// A stream with IsWrittenByLibrary, or the last stream, that follows a gathered
							// run flushes the merged buffer. The last stream joins the run unless it
							// has IsWrittenByLibrary; a stream with IsWrittenByLibrary stays in the array, as the
							// page graphics still draw into it, and is parsed on its own below.
							bool joinsRun = false;
							if(mergedStream.Position > 0)
							{
								joinsRun = !contentStream.IsWrittenByLibrary;
								if(joinsRun)
								{
									contentStream.DecodedStream.WriteTo(mergedStream);
									mergedCount++;
								}
								mergedStream.Position = 0;
								rewriter.OutputStream = new PdfBlockStream();
								// The parsed result is written to OutputStream, which is
								// replaced by a new buffer before every parse so that output from
								// earlier runs is not carried over.
								rewriter.ParseContent(mergedStream, true, true);
								rewriter.OutputStream.Position = 0; 

								PdfCosStream mergedContent = new PdfCosStream();
								// The replacement stream is always marked FlateDecode, so the data
								// passed through FlateEncode is taken to be in that encoding.
								mergedContent[PdfNames.Filter] = PdfNames.FlateDecode;
								mergedContent.InternalStream = StreamFilters.FlateEncode(rewriter.OutputStream); 

								// The range of removed streams starts at firstMergedIndex and
								// covers mergedCount entries. For example, a run at 2 and 3 with
								// mergedCount 3 also removes the stream at 4.
								for (; mergedCount > 0; mergedCount--)
								{
									contents.RemoveAt(firstMergedIndex);
								}
								
								// One stream now takes the place of several, so the array shrinks.
								// index is moved back to the new stream, or to this stream after it,
								// so that the entries that moved into the removed positions are
								// still visited.
								contents.Insert(firstMergedIndex, mergedContent);
								index = joinsRun ? firstMergedIndex : firstMergedIndex + 1;
								
								firstMergedIndex = -1;
								mergedStream.SetLength(0);
							}
							if(!joinsRun)
							{
								rewriter.OutputStream = new PdfBlockStream();
								rewriter.ParseContent(contentStream.DecodedStream, true, true);
								rewriter.OutputStream.Position = 0;

								// The output keeps the stream's current state: a stream with a Filter
								// entry gets it FlateEncoded, declared as FlateDecode alone with no
								// DecodeParms, and one without is stored raw.
								if (contentStream[PdfNames.Filter] != null)
								{
									contentStream[PdfNames.Filter] = PdfNames.FlateDecode;
									contentStream[PdfNames.DecodeParms] = null;
									contentStream.InternalStream = StreamFilters.FlateEncode(rewriter.OutputStream);
								}
								else
								{
									contentStream.InternalStream = rewriter.OutputStream;
									// Page graphics append to this stream, so it is left at its end,
									// after a line break.
									contentStream.InternalStream.Position = contentStream.InternalStream.Length;
									PdfTokenWriter.WriteText(contentStream.InternalStream, "\n");
								}
							}
						}
					}
					index++;
				}
				while (contents != null && index < contents.Length);
			}
			
			//Visual feedback
			PdfBrush brush = new PdfBrush();

			for (int i = 0; i < redactionAreas.Count; i++)
			{
				// A null color means content is deleted with no visible fill.
				if (redactionColors[i] != null)
				{
					PdfVisualRectangle redactionArea = PageCoordinateHelper.UserToVisualRectangle(redactionAreas[i], _page);
					brush.Color = redactionColors[i];
					_page.Graphics.DrawRectangle(brush, redactionArea.Left, redactionArea.Top, redactionArea.Width, redactionArea.Height);
				}
			}
		}
		#endregion
	}
}
