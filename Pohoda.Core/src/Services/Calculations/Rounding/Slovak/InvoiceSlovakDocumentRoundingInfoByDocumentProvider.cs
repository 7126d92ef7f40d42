/*
 * Supplies the shared Slovak rounding base with the VAT rounding type for invoices, through its
 * single overridden hook.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Velsara.Calculations.Rounding.Enums;

namespace Pohoda.Core.Services.Calculations.Rounding.Slovak
{
    /// <summary>
    /// Slovak invoices always use NoneEveryRate, whatever the document holds.
    /// </summary>
    public class InvoiceSlovakDocumentRoundingInfoByDocumentProvider : SlovakDocumentRoundingInfoByDocumentProviderBase<Invoice, InvoiceItem>
    {
        protected override SupportedVatRoundingTypeEnum GetVatRoundingType(Invoice document)
        {
            // Unlike the cash receipt provider, this does not check for liquidations, so an
            // invoice that settles other documents still gets NoneEveryRate.
            return SupportedVatRoundingTypeEnum.NoneEveryRate;
        }
    }
}
