/*
 * Concrete corrective-document series; the credit and debit note series pass its class name to
 * their Table attribute.
 */
using Velsara.Common.Attributes;
using Velsara.Common.Constants.Enums;

namespace Pohoda.Core.DataModels.NumericalSeries
{
    public class IssuedInvoiceCorrectiveTaxDocumentNumericalSerie : IssuedInvoiceCorrectiveTaxDocumentNumericalSerieBase
    {
    }
}
