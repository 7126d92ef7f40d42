/*
 * Exposes a page destination array as typed properties: element 1 is the fit-mode name, and the
 * numeric operands after it sit at indexes that depend on that mode. Each coordinate getter first
 * reads ZoomMode and then picks its index, returning 0 for a mode without that operand, and each
 * setter writes nothing in such a mode. Setting ZoomMode rewrites the name in place and then
 * resizes the array through AdjustElementCount, so set the mode before the coordinates it uses.
 */
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Destinations
{
	/// <summary>
	/// Page destination base class, should not be used directly.
	/// </summary>
	public abstract class PdfPageDestination : PdfDestination
	{
		/// <summary>
		/// Initializes new instance of Pdf page destination.
		/// </summary>
		public PdfPageDestination()
		{
		}

		/// <summary>
		/// Gets or sets zoom mode for page.
		/// </summary>
		public PdfDestinationZoomMode ZoomMode
		{
			get
			{
				PdfDestinationZoomMode zoomMode = PdfDestinationZoomMode.XYZ;

				// A missing or non-name element 1, like a name not listed below, leaves the XYZ
				// default.
				PdfCosName zoomName = DestinationArray[1] as PdfCosName;
				if (zoomName != null)
				{
					switch (zoomName.Value)
					{
						case "/XYZ":
							{
								zoomMode = PdfDestinationZoomMode.XYZ;
								break;
							}
						case "/Fit":
							{
								zoomMode = PdfDestinationZoomMode.Fit;
								break;
							}
						case "/FitH":
							{
								zoomMode = PdfDestinationZoomMode.FitH;
								break;
							}
						case "/FitV":
							{
								zoomMode = PdfDestinationZoomMode.FitV;
								break;
							}
						case "/FitB":
							{
								zoomMode = PdfDestinationZoomMode.FitB;
								break;
							}
						case "/FitR":
							{
								zoomMode = PdfDestinationZoomMode.FitR;
								break;
							}
						case "/FitBH":
							{
								zoomMode = PdfDestinationZoomMode.FitBH;
								break;
							}
						case "/FitBV":
							{
								zoomMode = PdfDestinationZoomMode.FitBV;
								break;
							}
					}
				}
				
				return zoomMode;
			}
			set
			{
				// Setting the current mode again is a no-op, so the array length and its operands
				// stay untouched.
				if (value != ZoomMode)
				{
					PdfCosName zoomName = DestinationArray[1] as PdfCosName;
					// The enum name becomes the PDF name, e.g. FitBH gives "/FitBH"; it is written
					// before resizing because AdjustElementCount reads ZoomMode back.
					zoomName.Value = "/" + value;
					AdjustElementCount();
				}
			}
		}

		/// <summary>
		/// Gets or sets top Location in user space coordinates.
		/// </summary>
		public virtual double Top
		{
			get
			{
				double top = 0;
				// Indexes follow each mode's layout: XYZ is page, name, left, top, zoom, so top is
				// at 3; FitH and FitBH put top at 2; FitR is page, name, left, bottom, right, top,
				// so top is at 5.
				switch (ZoomMode)
				{
					case PdfDestinationZoomMode.XYZ:
						{
							top = DestinationArray.GetElementAsNumber(3);
							break;
						}
					case PdfDestinationZoomMode.FitH:
					case PdfDestinationZoomMode.FitBH:
						{
							top = DestinationArray.GetElementAsNumber(2);
							break;
						}
					case PdfDestinationZoomMode.FitR:
						{
							top = DestinationArray.GetElementAsNumber(5);
							break;
						}
				}
				return top;
			}
			set
			{
				// Fit, FitB, FitV and FitBV carry no top, so a write in those modes is dropped.
				switch (ZoomMode)
				{
					case PdfDestinationZoomMode.XYZ:
						{
							DestinationArray[3] = new PdfCosNumber(value);
							break;
						}
					case PdfDestinationZoomMode.FitH:
					case PdfDestinationZoomMode.FitBH:
						{
							DestinationArray[2] = new PdfCosNumber(value);
							break;
						}
					case PdfDestinationZoomMode.FitR:
						{
							DestinationArray[5] = new PdfCosNumber(value);
							break;
						}
				}
			}
		}

		/// <summary>
		/// Gets or sets left Location in user space coordinates.
		/// </summary>
		public double Left
		{
			get
			{
				double left = 0;
				// All four listed modes keep left right after the name, at index 2.
				switch (ZoomMode)
				{
					case PdfDestinationZoomMode.XYZ:
					case PdfDestinationZoomMode.FitV:
					case PdfDestinationZoomMode.FitR:
					case PdfDestinationZoomMode.FitBV:
						{
							left = DestinationArray.GetElementAsNumber(2);
							break;
						}
				}
				return left;
			}
			set
			{
				switch (ZoomMode)
				{
					case PdfDestinationZoomMode.XYZ:
					case PdfDestinationZoomMode.FitV:
					case PdfDestinationZoomMode.FitR:
					case PdfDestinationZoomMode.FitBV:
						{
							DestinationArray[2] = new PdfCosNumber(value);
							break;
						}
				}
			}
		}

		/// <summary>
		/// Gets or sets bottom Location in user space coordinates.
		/// </summary>
		public double Bottom
		{
			get
			{
				double bottom = 0;
				switch (ZoomMode)
				{
					// Only FitR carries bottom (index 3) and right (index 4); other modes read 0.
					case PdfDestinationZoomMode.FitR:
						{
							bottom = DestinationArray.GetElementAsNumber(3);
							break;
						}
				}
				return bottom;
			}
			set
			{
				switch (ZoomMode)
				{
					case PdfDestinationZoomMode.FitR:
						{
							DestinationArray[3] = new PdfCosNumber(value);
							break;
						}
				}
			}
		}

		/// <summary>
		/// Gets or sets right Location in user space coordinates.
		/// </summary>
		public double Right
		{
			get
			{
				double right = 0;
				switch (ZoomMode)
				{
					case PdfDestinationZoomMode.FitR:
						{
							right = DestinationArray.GetElementAsNumber(4);
							break;
						}
				}
				return right;
			}
			set
			{
				switch (ZoomMode)
				{
					case PdfDestinationZoomMode.FitR:
						{
							DestinationArray[4] = new PdfCosNumber(value);
							break;
						}
				}
			}
		}

		/// <summary>
		/// Gets or sets page zoom factor.
		/// </summary>
		public double Zoom
		{
			get
			{
				double zoom = 0;
				switch (ZoomMode)
				{
					case PdfDestinationZoomMode.XYZ:
						{
							zoom = DestinationArray.GetElementAsNumber(4);
							break;
						}
				}
				// The array holds a factor and the property a percentage, so a stored 1.5 reads as
				// 150.
				return zoom * 100f;
			}
			set
			{
				// Negative percentages clamp to 0 before scaling; setting 150 stores 1.5.
				if (value < 0)
				{
					value = 0;
				}
				switch (ZoomMode)
				{
					case PdfDestinationZoomMode.XYZ:
						{
							DestinationArray[4] = new PdfCosNumber(value / 100f);
							break;
						}
				}
			}
		}

		//ADJUST ARRAY LENGTH TO THE CURRENT ZOOM MODE
		private void AdjustElementCount()
		{
			// Trims or pads to the operand count of the mode: 5 for XYZ, 2 for Fit and FitB (trim
			// only), 3 for the other single-value fits, at least 6 for FitR (pad only). Surviving
			// operands keep their values, so going from FitR [p /FitR 10 20 30 40] to FitH leaves
			// [p /FitH 10], where the former left 10 now reads as top.
			switch (ZoomMode)
			{
				//5 elements
				case PdfDestinationZoomMode.XYZ:
					{
						//REMOVE EXTRA ELEMENTS
						while (DestinationArray.Length > 5)
						{
							// Removing from the end keeps the page at index 0 and the mode name at
							// 1.
							DestinationArray.RemoveAt(DestinationArray.Length - 1);
						}

						//ENSURE RIGHT AMOUNT OF ELEMENTS
						while (DestinationArray.Length < 5)
						{
							// New operands are zeros, so a fresh XYZ zoom reads as 0 until set.
							DestinationArray.Add(new PdfCosNumber(0));
						}
						break;
					}
				//2 elements
				case PdfDestinationZoomMode.Fit:
				case PdfDestinationZoomMode.FitB:
					{
						//REMOVE EXTRA ELEMENTS
						while (DestinationArray.Length > 2)
						{
							DestinationArray.RemoveAt(DestinationArray.Length - 1);
						}
						break;
					}
				//3 elements
				case PdfDestinationZoomMode.FitH:
				case PdfDestinationZoomMode.FitV:
				case PdfDestinationZoomMode.FitBH:
				case PdfDestinationZoomMode.FitBV:
					{
						//REMOVE EXTRA ELEMENTS
						while (DestinationArray.Length > 3)
						{
							DestinationArray.RemoveAt(DestinationArray.Length - 1);
						}

						//ENSURE RIGHT AMOUNT OF ELEMENTS
						while (DestinationArray.Length < 3)
						{
							DestinationArray.Add(new PdfCosNumber(0));
						}
						break;
					}
				//6 elements
				case PdfDestinationZoomMode.FitR:
					{
						while (DestinationArray.Length < 6)
						{
							DestinationArray.Add(new PdfCosNumber(0));
						}
						break;
					}
			}
		}
	}
}
