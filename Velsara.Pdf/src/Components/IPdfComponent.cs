/*
 * Contract for a PDF component typed by its data model: Init takes the page set, an absolute X/Y
 * point and the model, and CalculateHeight and PrintComponent each return a double.
 */
using Velsara.Pdf.PDF;

namespace Velsara.Pdf.Components
{
    public interface IPdfComponent<TDataModel>
    {
        BasicPdfRenderer BasicRenderer { get; }
        double CalculateHeight();
        double PrintComponent();
        void Init(PdfSet pdfSet, double absolutePointX, double absolutePointY, TDataModel model);
    }
}
