using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Destinations
{
	/// <summary>
	/// Points to destination page by direct page reference.
	/// </summary>
	public class PdfPageDirectDestination : PdfPageDestination
	{
		PdfPage page;

		/// <summary>
		/// Initializes new instance of direct PDF page destination.
		/// </summary>
		public PdfPageDirectDestination()
		{
			type = PdfDestinationType.PageDestination;
		}

		/// <summary>
		/// The array is adopted as is, not copied, so edits through this object change the caller's
		/// array.
		/// </summary>
		internal PdfPageDirectDestination(PdfCosArray args)
		{
			DestinationArray = args;
			type = PdfDestinationType.PageDestination;
		}

		/// <summary>
		/// Gets or sets page object by which destination page is opened.
		/// </summary>
		public PdfPage Page
		{
			get
			{
				return page;
			}
			set
			{
				// Reference comparison avoids any equality operator PdfPage may define.
				if ((object)page != (object)value)
				{
					page = value;
					if (page == null)
					{
						//UPDATE PAGE OBJECT
						DestinationArray[0] = new PdfCosNull();
					}
					else
					{
						// Slot 0 gets the page's own object, so the destination refers to that
						// page.
						DestinationArray[0] = page.ContentStreamContainer;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets top Location in user space coordinates.
		/// </summary>
		public override double Top
		{
			// The stored value is measured from the bottom of the page; this getter returns the
			// distance from the top, for example height 792 and stored 692 gives 100.
			get
			{
				double top = base.Top;

				if (Page != null)
				{
					top = Page.Height - top;
				}

				return top;
			}
			set
			{
				// For rotated pages the value is mapped onto the stored top and left together. A
				// rotation outside 0, 90, 180 and 270 writes top 0 and leaves left unchanged.
				double topLocal = 0;
				double leftLocal = Left;

				if (Page != null)
				{
					switch (Page.Rotation)
					{
						case 0:
							{
								topLocal = Page.Height - value;
								break;
							}
						case 90:
							{
								topLocal = 0;
								leftLocal = value;
								break;
							}
						case 180:
							{
								topLocal = value;
								leftLocal = Page.Width;
								break;
							}
						case 270:
							{
								topLocal = Page.Width;
								leftLocal = Page.Height - value;
								break;
							}
					}
				}
				else
				{
					// With no page there is no height to convert against, so the value is stored
					// as given.
					topLocal = value;
				}

				base.Top = topLocal;
				Left = leftLocal;
			}
		}
	}
}
