using System;

using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Destinations
{
	/// <summary>
	/// Points to destination page by page number.
	/// </summary>
	public class PdfPageNumberDestination : PdfPageDestination
	{
		/// <summary>
		/// Initializes new instance of PDF page number destination.
		/// </summary>
		public PdfPageNumberDestination()
		{
			type = PdfDestinationType.PageNumberDestination;
		}

		internal PdfPageNumberDestination(PdfCosArray args)
		{
			DestinationArray = args;
			type = PdfDestinationType.PageNumberDestination;
		}

		/// <summary>
		/// Gets or sets page number zero based (actual page number - 1).
		/// </summary>
		public int PageNumber
		{
			// This throws if slot 0 is not a number.
			get
			{
				PdfCosNumber pageIndex = DestinationArray[0] as PdfCosNumber;
				return (int)pageIndex.Value;
			}
			set
			{
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException("PageNumber", "PageNumber cannot be less than 0.");
				}
				// If slot 0 holds a non-number, it is replaced by a fresh number.
				PdfCosNumber pageIndex = DestinationArray[0] as PdfCosNumber;
				if (pageIndex == null)
				{
					pageIndex = new PdfCosNumber();
					DestinationArray[0] = pageIndex;
				}
				pageIndex.Value = value;
			}
		}
	}
}
