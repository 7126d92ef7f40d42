using System;

using Mivoza.Pdf;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.DigitalSignatures
{
	/// <summary>
	/// Represents the signature dictionary holding information about the PDF digital signature. 
	/// </summary>
	public class PdfDigitalSignature : PdfCosObject
	{
		PdfSignatureDictionary signatureDictionary;
		/// <summary>
		/// The value defaults to 4. This class only stores it.
		/// </summary>
		int templateValue = 4;

		internal PdfDigitalSignature(PdfCosDictionary dictionary)
		{
			signatureDictionary = new PdfSignatureDictionary(dictionary);

			// The wrapped dictionary is set up once here, when the object is built from an
			// existing dictionary.
			signatureDictionary.IsModified = false;
		}

		internal PdfSignatureDictionary SignatureDictionary
		{
			get
			{
				return signatureDictionary;
			}
		}

		internal int ExtractTemplate
		{
			get
			{
				return templateValue;
			}
			set
			{
				this.templateValue = value;
			}
		}

		internal long ContentsStart
		{
			get
			{
				return this.signatureDictionary.ContentsStart;
			}
		}

		internal long ContentsEnd
		{
			get
			{
				return this.signatureDictionary.ContentsEnd;
			}
		}

		internal long ByteRangePosition
		{
			get
			{
				return this.signatureDictionary.ByteRangePosition;
			}
		}

		/// <summary>
		/// Specifies where signing took place. 
		/// </summary>
		public string Location
		{
			get
			{
				// A missing entry reads as an empty string rather than null.
				return signatureDictionary.GetKeyValueAsString(PdfNames.Location, "");
			}
			set
			{
				// Assigning null removes the entry.
				signatureDictionary[PdfNames.Location] = (value != null ? new PdfCosString(value) : null);
			}
		}

		/// <summary>
		/// Specifies the reason for signing. 
		/// </summary>
		public string Reason
		{
			get
			{
				return signatureDictionary.GetKeyValueAsString(PdfNames.Reason, "");
			}
			set
			{
				signatureDictionary[PdfNames.Reason] = (value != null ? new PdfCosString(value) : null);
			}
		}

		/// <summary>
		/// Specifies the name of the person/entity/program signing the document. 
		/// </summary>
		public string Name
		{
			get
			{
				return signatureDictionary.GetKeyValueAsString(PdfNames.Name, "");
			}
			set
			{
				signatureDictionary[PdfNames.Name] = (value != null ? new PdfCosString(value) : null);
			}
		}

		/// <summary>
		/// Specifies the information that provides a means of contacting the person signing the document. 
		/// </summary>
		public string ContactInfo
		{
			get
			{
				return signatureDictionary.GetKeyValueAsString(PdfNames.ContactInfo, "");
			}
			set
			{
				signatureDictionary[PdfNames.ContactInfo] = (value != null ? new PdfCosString(value) : null);
			}
		}

		/// <summary>
		/// Specifies the date the signature was created.
		/// </summary>
		public DateTime SignatureDate
		{
			get
			{
				// A missing date reads as DateTime.MinValue.
				string date = signatureDictionary.GetKeyValueAsString(PdfNames.M, null);

				if (date != null)
				{
					return PdfValueConverter.ParsePdfDate(date);
				}
				return DateTime.MinValue;
			}
			set
			{
				// Assigning DateTime.MinValue stores the current local time instead, so the round
				// trip of MinValue does not hold.
				string dateString = PdfValueConverter.ToPdfDate(value == DateTime.MinValue ? DateTime.Now : value);
				signatureDictionary[PdfNames.M] = new PdfCosString(dateString);
			}
		}
	}
}
