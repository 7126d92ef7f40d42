using System;
using System.IO;

using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core.Security;

namespace Mivoza.Pdf
{
	/// <summary>
	/// Represents an abstract PDF document, should not be used directly. PDF document is the entry point for all other objects.
	/// </summary>
	/// <seealso cref="Mivoza.Pdf.PdfFixedDocument">PdfFixedDocument</seealso>
	/// <seealso cref="Mivoza.Pdf.PdfStructuredDocument">PdfStructuredDocument</seealso>
	public abstract class PdfDocument
	{
		/// <summary>
		/// Represents the PdfFile.
		/// </summary>
		protected PdfFile pdfFile;

		/// <summary>
		/// PDF document ID.
		/// </summary>
		protected byte[] id;

		/// <summary>
		/// PdfSecurityHandle, PdfSecurityHandler cannot be set without reopening PDF document as users password needs to be provided.
		/// </summary>
		protected PdfSecurityHandler securityHandler;

		/// <summary>
		/// Represents PdfDocumentSecurityStore.
		/// </summary>
		protected DigitalSignatures.PdfDocumentSecurityStore documentSecurityStore;

		/// <summary>
		/// Initializes new instance of PdfDocument.
		/// </summary>
		protected PdfDocument()
		{
			pdfFile = new PdfFile();
		}

		internal PdfFile PdfFile
		{
			get
			{
				return pdfFile;
			}
		}

		/// <summary>
		/// Gets PDF file trailer dictionary.
		/// </summary>
		public PdfCosDictionary CosDictionary
		{
			get
			{
				return pdfFile.Catalog;
			}
		}

		/// <summary>
		/// Gets Document ID.
		/// </summary>
		public byte[] ID
		{
			get
			{
				return id;
			}
		}

		/// <summary>
		/// Gets security handler.
		/// </summary>
		public PdfSecurityHandler SecurityHandler
		{
			get
			{
				return securityHandler;
			}
		}

		/// <summary>
		/// Gets or sets document security store. 
		/// </summary>
		public DigitalSignatures.PdfDocumentSecurityStore DocumentSecurityStore
		{
			get
			{
				return documentSecurityStore;
			}
			set
			{
				// The trailer is kept in step: assigning null removes the DSS entry, and anything
				// else links the store's dictionary.
				documentSecurityStore = value;
				if (documentSecurityStore == null)
				{
					pdfFile.Catalog[PdfNames.DSS] = null;
				}
				else
				{
					pdfFile.Catalog[PdfNames.DSS] = documentSecurityStore.CosDictionary;
				}
			}
		}

		/// <summary>
		/// Called when the document is initialized.
		/// </summary>
		protected virtual void InitDocument(PdfFile file)
		{
			// This builds a 16-byte ID from System.Random, which is not a cryptographic source.
			Random rand = new Random();

			id = new byte[16];
			for (int i = 0; i < id.Length; i++)
			{
				id[i] = (byte)rand.Next(256);
			}
		}

		/// <summary>
		/// Updates the file attachments.
		/// </summary>
		protected virtual void UpdateFileAttachments()
		{
		}

		/// <summary>
		/// Saves document into a stream.
		/// </summary>
		/// <param name="stream">The specified stream.</param>
		public void Save(Stream stream)
		{
			Save(stream, null);
		}

		/// <summary>
		/// Saves document into a stream.
		/// </summary>
		/// <param name="stream">The specified stream.</param>
		/// <param name="securityHandler">Document PdfSecurityHandler (encryption).</param>
		public void Save(Stream stream, PdfSecurityHandler securityHandler)
		{
			Save(stream, securityHandler, false);
		}

		/// <summary>
		/// Saves document into a stream.
		/// </summary>
		/// <param name="stream">The specified stream.</param>
		/// <param name="enableObjectCompression">If set to true PdfObjectCompressionMode.Compress is applied to document.</param>
		public void Save(Stream stream, bool enableObjectCompression)
		{
			Save(stream, null, enableObjectCompression);
		}

		/// <summary>
		/// Saves document into a stream.
		/// </summary>
		/// <param name="stream">The specified stream.</param>
		/// <param name="securityHandler">Document PdfSecurityHandler (encryption).</param>
		/// <param name="enableObjectCompression">If set to true PdfObjectCompressionMode.Compress is applied to document.</param>
		public virtual void Save(Stream stream, PdfSecurityHandler securityHandler, bool enableObjectCompression)
		{
			// Any handler passed here is used for this save only and is not stored in the
			// securityHandler field.
			pdfFile.Save(stream, id, securityHandler, enableObjectCompression);
		}
	}
}
