/*
 * Builds the menu for an issued invoice. The locale decides which corrective documents can be
 * created from it: Slovak gets credit and debit notes, Czech gets a corrective tax document. Each
 * is created through a transfer service that runs with a progress indicator against the top view
 * model. Links to a source received order or issue slip appear when the relation exists, and the
 * liquidation and document actions follow.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.Services.EntityActionMenuProviders.Common;
using Pohoda.Core.Util;
using MvvmCross;
using Pohoda.Core.Services.ViewModelServices.Transfer;
using Pohoda.Core.Services.CurrentTopViewModelResolver;

namespace Pohoda.Core.Services.EntityActionMenuProviders.Documents
{
    public class IssuedInvoiceActionMenuProvider : DocumentWithLiquidationsActionMenuProvider<IssuedInvoice, IssuedInvoiceLiquidation>
    {
        protected override IEnumerable<EntityAction> GetEntitySpecificActions()
        {
            // Credit and debit notes need a non-negative total with VAT: a total of 0 qualifies, a
            // total of -100 does not.
            if (ApplicationLocale.IsSlovak && Entity.TotalPriceWithVAT >= decimal.Zero)
            {
                yield return new(SharedStrings.IssuedInvoiceCreditNote, TransferIssuedInvoiceIntoIssuedInvoiceCreditNote, ActionTypeEnum.Neutral);
                yield return new(SharedStrings.IssuedInvoiceDebitNote, TransferIssuedInvoiceIntoIssuedInvoiceDebitNote, ActionTypeEnum.Neutral);
            }

            // Checked independently of the Slovak block and without any condition on the total.
            if (ApplicationLocale.IsCzech)
            {
                yield return new(SharedStrings.IssuedInvoiceCorrectiveTaxDocument,
                    TransferIssuedInvoiceIntoIssuedInvoiceCorrectiveTaxDocument,
                    ActionTypeEnum.Neutral);
            }

            // The received-order and issue-slip entries each depend only on their own relation
            // flag.
            if(Entity.HasRelationToReceivedOrder)
            {
                yield return new(SharedStrings.ShowReceivedOrder, ShowReceivedOrderAsSourceForInvoice, ActionTypeEnum.Neutral);
            }

            if (Entity.HasRelationToIssueSlip)
            {
                yield return new(SharedStrings.ShowIssueSlip, ShowIssueSlipAsSourceForInvoice, ActionTypeEnum.Neutral);
            }

            foreach (var entityAction in base.GetEntitySpecificActions())
                yield return entityAction;
        }

        /// <summary>
        /// Both show handlers open the source document from the invoice side, using the transfer
        /// service for that source-to-invoice pairing.
        /// </summary>
        private Task ShowReceivedOrderAsSourceForInvoice()
        {
            return Mvx.IoCProvider.Resolve<ReceivedOrderIntoInvoiceTransferViewModelService>()
                .ShowSourceDocumentHandlingTargetDocument(Entity);
        }

        private Task ShowIssueSlipAsSourceForInvoice()
        {
            return Mvx.IoCProvider.Resolve<IssueSlipIntoIssuedInvoiceTransferViewModelService>()
                .ShowSourceDocumentHandlingTargetDocument(Entity);
        }

        private Task TransferIssuedInvoiceIntoIssuedInvoiceCorrectiveTaxDocument()
        {
            // The top view model is resolved when the entry is tapped, not when the menu is built.
            return Mvx.IoCProvider.Resolve<IssuedInvoiceIntoIssuedInvoiceCorrectiveTaxDocumentTransferViewModelService>()
                .TransferDocumentIntoDocumentWithProgressIndicator(Mvx.IoCProvider.Resolve<ICurrentTopViewModelResolver>().TopViewModel, Entity);
        }

        private Task TransferIssuedInvoiceIntoIssuedInvoiceCreditNote()
        {
            return Mvx.IoCProvider.Resolve<IssuedInvoiceIntoIssuedInvoiceCreditNoteTransferViewModelService>()
                .TransferDocumentIntoDocumentWithProgressIndicator(Mvx.IoCProvider.Resolve<ICurrentTopViewModelResolver>().TopViewModel, Entity);
        }

        private Task TransferIssuedInvoiceIntoIssuedInvoiceDebitNote()
        {
            return Mvx.IoCProvider.Resolve<IssuedInvoiceIntoIssuedInvoiceDebitNoteTransferViewModelService>()
                .TransferDocumentIntoDocumentWithProgressIndicator(Mvx.IoCProvider.Resolve<ICurrentTopViewModelResolver>().TopViewModel, Entity);
        }
    }
}
