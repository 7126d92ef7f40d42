/*
 * Marks a document PDF report as a bill of delivery through IBillOfDeliveryPdfReport; TDocument
 * must be a reference type.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.Interfaces.Print.Pdf;
using MvvmCross;

namespace Pohoda.Core.Print.Pdf.ReportInfos
{
    public abstract class BillOfDeliveryPdfReportBase<TDocument> : DocumentPdfReportBase<TDocument>, IBillOfDeliveryPdfReport<TDocument> where TDocument : class, IDocument
    {
    }
}
