/*
 * Draws a stamp image at the component's start point and reports the height of the image box. When
 * there is no image, or the image cannot be loaded, nothing is drawn and the height is 0.
 */
using Velsara.Pdf.Constants;
using Velsara.Pdf.Model;
using Mivoza.Pdf.Graphics;

namespace Velsara.Pdf.Components.Stamp
{
	public class StampComponent : PdfComponentBase<StampModel>
	{
		public override double CalculateHeight()
		{
			if (DataModel.StampImage != null)
			{
				// When the image cannot be loaded, the height is zero.
				if (!BasicPdfRenderer.TryGetImage(DataModel.StampImage, out PdfImage stampImage))
				{
					return 0f;
				}

				var imageBoxSize = BasicRenderer.GetStampSize(stampImage);

				return imageBoxSize.Height;
			}

			return 0f;
		}

		public override double PrintComponent()
		{
			var beginning = this.AbsoluteStartPointY;
			var x = this.AbsoluteStartPointX;
			

			if (DataModel.StampImage != null)
			{
				if (!BasicPdfRenderer.TryGetImage(DataModel.StampImage, out PdfImage stampImage))
				{
					return 0f;
				}

				var imageBoxSize = BasicRenderer.GetStampSize(stampImage);

				// The start point is treated as the image's bottom-right corner: a start point of
				// (500, 700) with a 100×50 box draws the image at (400, 650).
				this.PdfSet.PdfPage.Graphics.DrawImage(
					stampImage,
					x - imageBoxSize.Width,
					beginning - imageBoxSize.Height,
					imageBoxSize.Width,
					imageBoxSize.Height);

				return imageBoxSize.Height;
			}

			return 0f;
		}
	}
}
