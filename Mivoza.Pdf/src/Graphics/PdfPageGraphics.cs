/*
 * Manages the content streams that a page's graphics write to. The constructor prepares an empty
 * prefix stream and a stream holding a single Q. CreateTransformationMatrix fills the prefix with
 * q plus the rotation operators for a media box; both streams are exposed as ContentStreamBegin
 * and ContentStreamEnd. Drawing goes into the inherited ContentStream, an entry of the page's
 * Contents array, which Compress and CreateNewDrawingContext replace with a fresh stream while
 * updating the array. Optional content groups are registered in the page resources, the document
 * and the page list, then opened and closed with marked-content operators.
 */
using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Pcl;
using Mivoza.Pdf.Graphics.OptionalContent;

namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Page drawing surface. Keeps a content stream and a separate stream holding only " Q" that
	/// pops the graphics state pushed by CreateTransformationMatrix.
	/// </summary>
	public class PdfPageGraphics : PdfGraphics
	{
		/// <summary>
		/// Prefix stream, rebuilt by CreateTransformationMatrix with q and the rotation setup.
		/// </summary>
		private PdfCosStream m_content;
		private PdfCosStream m_graphicsStatePopStream;

		#region Constructors

		/// <summary>
		/// Both streams start as in-memory block streams marked as loaded.
		/// </summary>
		internal PdfPageGraphics(PdfPage page) : base(page)
		{
			m_content = new PdfCosStream();
			m_content.InternalStream = new PdfBlockStream();
			m_content.IsLoaded = true;
			m_graphicsStatePopStream = new PdfCosStream();
			m_graphicsStatePopStream.InternalStream = new PdfBlockStream();
			m_graphicsStatePopStream.IsLoaded = true;
			// The pop stream must hold exactly one Q to balance the single q written by
			// CreateTransformationMatrix.
			PdfTokenWriter.WriteText(m_graphicsStatePopStream.InternalStream, " Q\n");
		}

		#endregion Constructors

		#region Internal properties

		internal PdfCosStream ContentStreamBegin
		{
			get
			{
				return m_content;
			}

			set
			{
				m_content = value;
			}
		}

		internal PdfCosStream ContentStreamEnd
		{
			get
			{
				return m_graphicsStatePopStream;
			}

			set
			{
				m_graphicsStatePopStream = value;
			}
		}

		#endregion Internal properties

		#region Internal methods

		internal void CreateTransformationMatrix(PdfStandardRectangle mediaBox)
		{
			// Rewinding and truncating first makes each call replace the prefix, so it never holds
			// more than one q to pair with the single Q.
			m_content.InternalStream.Position = 0;
			m_content.InternalStream.SetLength(0);

			// push the existing graphics context
			PdfTokenWriter.WriteText(m_content.InternalStream, " q\n");
			// Assumes the graphics container is a PdfPage; its Rotation and the media box corners
			// decide the operators written after q.
			int rotation = (graphicsContainer as PdfPage).Rotation;
			ContentOperatorWriter.WritePageRotation(m_content.InternalStream, mediaBox.LLX, mediaBox.LLY, mediaBox.URX, mediaBox.URY, rotation);
		}

		/// <summary>
		/// Discards the page's current content: the Contents array is cleared, and one new empty
		/// stream is added and made the target of further drawing. It also marks the page as not
		/// preserved, places graphics under existing content and clears the page's Graphics
		/// reference. Contents must already be an array, or Clear is called on null.
		/// </summary>
		internal override void CreateNewDrawingContext()
		{
			(graphicsContainer as PdfPage).IsPreserved = false;
			(graphicsContainer as PdfPage).SetGraphicsPosition(PdfPageGraphicsPosition.UnderExistingPageContent);
			(graphicsContainer as PdfPage).Graphics = null;
			PdfCosArray contents = graphicsContainer.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
			contents.Clear();
			ContentStream = new PdfCosStream();
			ContentStream.InternalStream = new PdfBlockStream();
			ContentStream.IsLoaded = true;
			contents.Add(ContentStream);
		}

		#endregion Internal methods

		#region Public methods

		/// <summary>
		/// Flate-encodes the current stream and records the filter, then opens a new uncompressed
		/// stream for later drawing.
		/// </summary>
		public void Compress()
		{
			ContentStream[PdfNames.Filter] = PdfNames.FlateDecode;
			ContentStream.InternalStream = StreamFilters.FlateEncode(ContentStream.InternalStream);

			PdfCosArray contents = graphicsContainer.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
			// The new stream is inserted right after the compressed one to keep drawing order: [A,
			// G] with G current becomes [A, G compressed, H] with H current. If the current stream
			// is not in the array, IndexOf gives −1 and the new stream goes first.
			int grpIndex = contents.IndexOf(ContentStream);
			ContentStream = new PdfCosStream();
			ContentStream.InternalStream = new PdfBlockStream();
			ContentStream.IsLoaded = true;
			contents.Insert(grpIndex + 1, ContentStream);
		}

		/// <summary>
		/// Must be paired with EndOptionalContentGroup; the page must belong to a document, or
		/// InvalidOperationException is thrown.
		/// </summary>
		public void BeginOptionalContentGroup(PdfOptionalContentGroup ocg)
		{
			PdfPage page = graphicsContainer as PdfPage;

			if (page.Document == null)
			{
				throw new InvalidOperationException("The page must be included in a document before creating optional content.");
			}

			// Creates the Resources and Properties dictionaries on demand, then maps the group
			// name to its dictionary so the name written in the stream resolves.
			PdfCosDictionary resources = graphicsContainer.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
			if (resources == null)
			{
				resources = new PdfCosDictionary();
				graphicsContainer.ContentStreamContainer[PdfNames.Resources] = resources;
			}

			PdfCosDictionary phDict = resources[PdfNames.Properties] as PdfCosDictionary;
			if (null == phDict)
			{
				phDict = new PdfCosDictionary();
				resources[PdfNames.Properties] = phDict;
			}

			phDict[ocg.Name] = ocg.CosObject;

			// add it to the optional content group list
			page.Document.OptionalContentProperties.OptionalContentGroups.Add(ocg);

			// The page list stays read-only except for this single add, and a group already
			// present is not added twice.
			if (page.OptionalContentGroups.IndexOf(ocg) == -1)
			{
				page.OptionalContentGroups.Modifiable = true;
				page.OptionalContentGroups.Add(ocg);
				page.OptionalContentGroups.Modifiable = false;
			}

			// start the group in the content stream
			ContentOperatorWriter.BeginOptionalContent(ContentStream.InternalStream, ocg.Name);
		}

		/// <summary>
		/// Closes the most recently opened marked-content section, so calls must nest with
		/// BeginOptionalContentGroup.
		/// </summary>
		public void EndOptionalContentGroup()
		{
			// end the group in the content stream
			ContentOperatorWriter.EndMarkedContent(ContentStream.InternalStream);
		}

		#endregion Public methods
	}
}
