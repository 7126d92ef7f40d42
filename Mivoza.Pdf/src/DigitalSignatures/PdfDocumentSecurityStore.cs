using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf;

namespace Mivoza.Pdf.DigitalSignatures
{
	/// <summary>
	/// Document Security Store. 
	/// </summary>
	public class PdfDocumentSecurityStore
	{
		PdfCosDictionary dictionary;
		PdfDocumentSecurityStoreItemCollection certificates;
		PdfDocumentSecurityStoreItemCollection ocspItems;
		PdfDocumentSecurityStoreItemCollection crlItems;

		/// <summary>
		/// Initializes new instance of PdfDocumentSecurityStore.
		/// </summary>
		public PdfDocumentSecurityStore()
		{
			// A new store starts with only its Type entry; the collections stay null until they
			// are assigned.
			dictionary = new PdfCosDictionaryContainer();

			dictionary[PdfNames.Type] = PdfNames.DSS;
		}

		/// <summary>
		/// Initializes new instance of PdfDocumentSecurityStore from entry in PDF file.
		/// </summary>
		/// <param name="cosDocumentSecurityStore">Cos dictionary with Document Security Store structures.</param>
		public PdfDocumentSecurityStore(PdfCosDictionary cosDocumentSecurityStore)
		{
			// Only arrays are wrapped. A missing or non-array entry leaves that collection null.
			dictionary = cosDocumentSecurityStore;

			PdfCosArray certs = cosDocumentSecurityStore[PdfNames.Certs] as PdfCosArray;
			if (certs != null)
			{
				certificates = new PdfDocumentSecurityStoreItemCollection(certs);
			}

			PdfCosArray ocsps = cosDocumentSecurityStore[PdfNames.OCSPs] as PdfCosArray;
			if (ocsps != null)
			{
				ocspItems = new PdfDocumentSecurityStoreItemCollection(ocsps);
			}

			PdfCosArray crls = cosDocumentSecurityStore[PdfNames.CRLs] as PdfCosArray;
			if (crls != null)
			{
				crlItems = new PdfDocumentSecurityStoreItemCollection(crls);
			}
		}

		internal PdfCosDictionary CosDictionary
		{
			get
			{
				return dictionary;
			}
		}

		/// <summary>
		/// Gets or sets Certificate collection. 
		/// </summary>
		public PdfDocumentSecurityStoreItemCollection Certificates
		{
			get
			{
				return certificates;
			}
			set
			{
				// The collection and its array are kept in step: assigning null removes the Certs
				// entry, and anything else attaches the collection's live array.
				certificates = value;
				if (certificates == null)
				{
					dictionary[PdfNames.Certs] = null;
				}
				else
				{
					dictionary[PdfNames.Certs] = certificates.CosArray;
				}
			}
		}

		/// <summary>
		/// Gets or sets OCSP items collection. 
		/// </summary>
		public PdfDocumentSecurityStoreItemCollection OCSPs
		{
			get
			{
				return ocspItems;
			}
			set
			{
				ocspItems = value;
				if (ocspItems == null)
				{
					dictionary[PdfNames.OCSPs] = null;
				}
				else
				{
					dictionary[PdfNames.OCSPs] = ocspItems.CosArray;
				}
			}
		}

		/// <summary>
		/// Gets or sets CRL items collection. 
		/// </summary>
		public PdfDocumentSecurityStoreItemCollection CertificateRevocationLists
		{
			get
			{
				return crlItems;
			}
			set
			{
				crlItems = value;
				if (crlItems == null)
				{
					dictionary[PdfNames.CRLs] = null;
				}
				else
				{
					dictionary[PdfNames.CRLs] = crlItems.CosArray;
				}
			}
		}
	}
}
