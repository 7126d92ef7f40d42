using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf
{
	/// <summary>  
	/// <para>Defines page numbering range.</para>  
	/// </summary>
	public class PdfPageLabelingRange
	{
		private PdfCosDictionary rangeDictionary = null;
		/// <summary>
		/// The start page is kept in a field, not in the range dictionary.
		/// </summary>
		private int documentPageNumber = 0;


		/// <summary>  
		/// <para>Creates new instance of the <see cref="PdfPageLabelingRange">PdfPageLabelingRange</see> class.</para>  
		/// </summary>
		public PdfPageLabelingRange()
		{
			rangeDictionary = new PdfCosDictionary();
			DocumentPageNumber = 0;
			// The start label defaults to 1 both here and when /St is absent.
			LabelPageNumber = 1;
			Prefix = "";
			PageLabelNumberStyle = PdfPageLabelNumberStyle.Arabic;
		}


		/// <exclude />
		internal PdfPageLabelingRange(PdfCosDictionary rangeDictionary)
		{
			this.rangeDictionary = rangeDictionary;
		}


		/// <exclude />
		internal PdfCosDictionary RangeDictionary
		{
			get { return rangeDictionary; }
			set { rangeDictionary = value; }
		}


		/// <summary>  
		/// <para>Gets or sets the document page number where this page numbering range starts. First page of the document has number 0).</para>  
		/// </summary>
		public int DocumentPageNumber
		{
			get { return documentPageNumber; }
			set { documentPageNumber = value; }
		}


		/// <summary>  
		/// <para>Gets or sets the label number of the page where this numbering range starts. First page of the document has last page number 1.</para>  
		/// </summary>
		public int LabelPageNumber
		{
			get { return rangeDictionary.GetIntValue("/St", 1); }
			set { rangeDictionary[PdfNames.St] = new PdfCosNumber(value); }
		}


		/// <summary>  
		/// <para>Gets or sets prefix added to the page numbers in this range.</para>  
		/// </summary>
		public string Prefix
		{
			get { return rangeDictionary.GetStringValue("/P", ""); }
			// A null prefix is passed straight to PdfCosString.
			set { rangeDictionary[PdfNames.P] = new PdfCosString(value); }
		}


		/// <summary>  
		/// <para>Gets or sets page numbering style.</para>  
		/// </summary>
		public PdfPageLabelNumberStyle PageLabelNumberStyle
		{
			get
			{
				// A missing or unrecognised /S reads as None.
				PdfPageLabelNumberStyle numberStyle = PdfPageLabelNumberStyle.None;
				string nr = rangeDictionary.GetStringValue("/S", "");
				switch (nr)
				{
					case "/D":
						numberStyle = PdfPageLabelNumberStyle.Arabic;
						break;
					case "/R":
						numberStyle = PdfPageLabelNumberStyle.UppercaseRoman;
						break;
					case "/r":
						numberStyle = PdfPageLabelNumberStyle.LowercaseRoman;
						break;
					case "/A":
						numberStyle = PdfPageLabelNumberStyle.UppercaseLetter;
						break;
					case "/a":
						numberStyle = PdfPageLabelNumberStyle.LowercaseLetter;
						break;
				}
				return numberStyle;
			}
			set
			{
				// None and other unmatched styles store an empty name.
				string nr = "";
				switch (value)
				{
					case PdfPageLabelNumberStyle.Arabic:
						nr = "/D";
						break;
					case PdfPageLabelNumberStyle.UppercaseRoman:
						nr = "/R";
						break;
					case PdfPageLabelNumberStyle.LowercaseRoman:
						nr = "/r";
						break;
					case PdfPageLabelNumberStyle.UppercaseLetter:
						nr = "/A";
						break;
					case PdfPageLabelNumberStyle.LowercaseLetter:
						nr = "/a";
						break;
				}
				rangeDictionary[PdfNames.S] = new PdfCosName(nr);
			}
		}
	}
}
