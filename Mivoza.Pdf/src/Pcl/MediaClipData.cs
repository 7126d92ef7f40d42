/*
 * Wraps a PDF media clip data dictionary and exposes its name, content type and file as properties
 * that read and write the dictionary entries directly. The constructor seeds the /S entry and a /P
 * sub-dictionary holding a /TF string. The file wrapper is kept in a field, and only its container
 * is stored under /D.
 */
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Pcl
{
	internal class MediaClipData
	{
		private PdfCosDictionaryContainer dictionary;
		/// <summary>
		/// The getter returns this cached wrapper and never rebuilds it from the /D entry.
		/// </summary>
		private FileSpecification file = null;

		internal MediaClipData()
		{
			this.dictionary = new PdfCosDictionaryContainer();
			this.dictionary[PdfNames.S] = PdfNames.MCD;
			PdfCosDictionary p = new PdfCosDictionary();
			p[PdfNames.TF] = new PdfCosString("TEMPACCESS");
			this.dictionary[PdfNames.P] = p;
		}

		/// <summary>
		/// Gets or sets the underlying PDF dictionary.
		/// </summary>
		internal PdfCosDictionaryContainer CosContainer
		{

			get
			{
				return this.dictionary;
			}
			set
			{
				this.dictionary = value;
			}
		}

		internal string Name
		{
			get
			{
				// When /N is absent, this returns an empty string.
				return this.dictionary.GetStringValue("/N", "");
			}
			set
			{
				this.dictionary[PdfNames.N] = new PdfCosString(value);
			}
		}

		public string ContentType
		{
			get
			{
				return this.dictionary.GetStringValue("/CT", "");
			}
			set
			{
				this.dictionary[PdfNames.CT] = new PdfCosString(value);
			}
		}

		internal FileSpecification File
		{
			get
			{
				return this.file;
			}
			set
			{
				this.file = value;

				if (this.file != null)
				{
					this.dictionary[PdfNames.D] = this.file.CosContainer;
				}
				else
				{
					this.dictionary[PdfNames.D] = null;
				}
			}
		}
	}
}
