/*
 * Base class for PDF components. Init stores the page set, the absolute start point and the data
 * model, and subclasses read these in CalculateHeight and PrintComponent, so Init must run before
 * either method.
 */
using Velsara.Pdf.PDF;

namespace Velsara.Pdf.Components
{
	public abstract class PdfComponentBase<TDataModel> : IPdfComponent<TDataModel>
	{
		public PdfSet PdfSet { get; set; }
		public double AbsoluteStartPointX { get; set; }
		public double AbsoluteStartPointY { get; set; }
		public TDataModel DataModel { get; private set; }

		public BasicPdfRenderer BasicRenderer => new BasicPdfRenderer();

		public void Init(
			PdfSet pdfSet,
			double absolutePointX,
			double absolutePointY,
			TDataModel dataModel)
		{
			PdfSet = pdfSet;
			AbsoluteStartPointX = absolutePointX;
			AbsoluteStartPointY = absolutePointY;
			DataModel = dataModel;
		}

		public abstract double CalculateHeight();
		public abstract double PrintComponent();
		
	}
}
