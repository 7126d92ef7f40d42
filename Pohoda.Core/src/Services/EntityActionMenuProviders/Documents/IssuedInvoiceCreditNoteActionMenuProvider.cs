/*
 * Credit-note menu that also forces standalone liquidation when the company's accountancy type is
 * DanovaEvidence.
 */
using AccountancyTypeEnum = Pohoda.Core.DataModels.Enums.AccountancyTypeEnum;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;

namespace Pohoda.Core.Services.EntityActionMenuProviders.Documents
{
    public class IssuedInvoiceCreditNoteActionMenuProvider : IssuedInvoiceCorrectiveTaxDocumentActionMenuProviderBase<IssuedInvoiceCreditNote, IssuedInvoiceCreditNoteLiquidation>
    {
        protected override bool ShouldLiquidateWithStandaloneLiquidation()
        {
            // Checked before the base rule, so for DanovaEvidence companies neither the feature
            // flag nor the currency matters.
            return App.Session.Company.AccountancyType == (int)AccountancyTypeEnum.DanovaEvidence
                   || base.ShouldLiquidateWithStandaloneLiquidation();
        }
    }
}
