using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Pcl
{
	/// <summary>
	/// Media clip dictionary. A new instance always starts with /S /MCD and a /P entry whose /TF is
	/// "TEMPACCESS".
	/// </summary>
	internal class MediaClipData
	{
		private PdfCosDictionaryContainer optionsMap;
		private FileSpecification currentWrapper = null;

		internal MediaClipData()
		{
			this.optionsMap = new PdfCosDictionaryContainer();
			this.optionsMap[PdfNames.S] = PdfNames.MCD;
			PdfCosDictionary p = new PdfCosDictionary();
			p[PdfNames.TF] = new PdfCosString("TEMPACCESS");
			this.optionsMap[PdfNames.P] = p;
		}

		/// <summary>
		/// Gets or sets the underlying PDF dictionary.
		/// </summary>
		internal PdfCosDictionaryContainer OpenPath
		{

			get
			{
				return this.optionsMap;
			}
			set
			{
				this.optionsMap = value;
			}
		}

		internal string AttachPane
		{
			get
			{
				// Returns the empty string when /N is absent, so an unnamed clip cannot be told
				// apart from one named "".
				return this.optionsMap.GetStringValue("/N", "");
			}
			set
			{
				this.optionsMap[PdfNames.N] = new PdfCosString(value);
			}
		}

		public string SplitProject
		{
			get
			{
				return this.optionsMap.GetStringValue("/CT", "");
			}
			set
			{
				this.optionsMap[PdfNames.CT] = new PdfCosString(value);
			}
		}

		internal FileSpecification UncheckFile
		{
			get
			{
				return this.currentWrapper;
			}
			set
			{
				// The field and the /D entry are kept in step; null clears /D rather than leaving
				// stale data.
				this.currentWrapper = value;

				if (this.currentWrapper != null)
				{
					this.optionsMap[PdfNames.D] = this.currentWrapper.CosContainer;
				}
				else
				{
					this.optionsMap[PdfNames.D] = null;
				}
			}
		}
	}
}
