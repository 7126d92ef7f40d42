/*
 * Shared base for corrective-document series that adds an InvoiceType field, checked by RangeEnum
 * against InvoiceTypeEnum, and exposes the table name as a constant.
 */
using Velsara.Common.Attributes;
using Velsara.Common.Constants.Enums;
using Pohoda.Core.DataModels.Validation.Common;

namespace Pohoda.Core.DataModels.NumericalSeries
{
    public class IssuedInvoiceCorrectiveTaxDocumentNumericalSerieBase : NumericalSeriesBase
    {
        public const string TableName = "IssuedInvoiceCorrectiveTaxDocumentNumericalSerie";

        [RangeEnum(typeof(InvoiceTypeEnum))]
        public InvoiceTypeEnum InvoiceType { get; set; }
    }
}
