using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Destinations;

namespace Mivoza.Pdf.Actions
{
	/// <summary>
	/// Represents GoTo PDF action.
	/// </summary>
	public class PdfGoToAction:
        PdfAction
	{
		/// <summary>
		/// Creates new instance of <see cref="PdfGoToAction"/> class.
		/// </summary>
		public PdfGoToAction()
		{
            this.CosAction[PdfNames.S] = PdfNames.GoTo;
		}

		/// <summary>
		/// Creates new instance of <see cref="PdfGoToAction"/> class.
		/// </summary>
		/// <param name="cosAction">COS dictionary detailing the action.</param>
		internal PdfGoToAction(PdfCosDictionary cosAction)
            : base(cosAction)
		{
            PdfCosArray array = cosAction[PdfNames.D] as PdfCosArray;
            if (array != null)
            {
                // A number as the first element means a page index, so the destination becomes a
                // page-number destination; otherwise the first element is taken as a page
                // reference.
                if (array[0] is PdfCosNumber)
                {
                    destination = new PdfPageNumberDestination(array);
                }
                else
                {
                    destination = new PdfPageDirectDestination(array);
                }
            }
            else
            {
                // A string /D is treated as a named destination; any other type leaves Destination
                // null.
                PdfCosString nameDest = cosAction[PdfNames.D] as PdfCosString;
                if (nameDest != null)
                {
                    destination = new PdfNamedDestination();
                    ((PdfNamedDestination)destination).NameObject = nameDest;
                }
            }            
		}

		/// <summary>
		/// Gets or sets destination that is to be jumped to. For a named action string must be specified.
		/// </summary>
		public PdfDestination Destination 
		{
            get
            {
                return destination;
            }

			set 
            { 
                // The comparison is by reference, so reassigning the same object does not rewrite
                // /D.
                if (this.destination != value)
                {
                    this.destination = value;
                    if (this.destination == null)
                    {
                        this.CosAction[PdfNames.D] = null;
                    }
                    else
                    {
                        PdfNamedDestination nameCosDest = this.destination as PdfNamedDestination;
                        if (nameCosDest != null)
                        {
                            // A named destination is written as its string, not as an array.
                            this.CosAction[PdfNames.D] = nameCosDest.NameObject;
                        }
                        else
                        {
                            this.CosAction[PdfNames.D] = this.destination.DestinationArray;
                        }
                    }
                }
            }
		}

        private PdfDestination destination;
	}
}
