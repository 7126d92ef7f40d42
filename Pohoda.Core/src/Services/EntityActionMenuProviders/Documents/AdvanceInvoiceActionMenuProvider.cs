/*
 * Builds the menu actions for an advance invoice and runs the ones that need it.
 * GetEntitySpecificActions puts the invoice-specific entries first: show the linked invoice, add a
 * deduction, and show the advance tax document. Each of these appears only when its condition
 * holds. After them come all entries yielded by the liquidation and document base classes. Each
 * handler resolves AdvanceInvoiceViewModelService from the MvvmCross container when it is invoked,
 * and adding a deduction validates the entity first.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.EntityService.Services.Documents.Transfer;
using Pohoda.Core.Messenger;
using Pohoda.Core.Services.EntityActionMenuProviders.Common;
using Pohoda.Core.Util;
using MvvmCross;
using Pohoda.Core.Services.ViewModelServices;

namespace Pohoda.Core.Services.EntityActionMenuProviders.Documents
{
    public class AdvanceInvoiceActionMenuProvider : DocumentWithLiquidationsActionMenuProvider<AdvanceInvoice, AdvanceInvoiceLiquidation>
    {
        /// <summary>
        /// Because this is an iterator, the conditions are checked and the view-model service is
        /// resolved only when the sequence is enumerated, so each enumeration reflects the entity's
        /// current state. The resulting order is: these entries, then the pay entry from the
        /// liquidation base, then print, email or preview, share, copy and refund.
        /// </summary>
        protected override IEnumerable<EntityAction> GetEntitySpecificActions()
        {
            if (Entity.HasRelationToInvoice)
                yield return new(SharedStrings.ListItemActionZobrazitFV, ShowDeduction, ActionTypeEnum.Neutral);

            if (Mvx.IoCProvider.Resolve<AdvanceInvoiceViewModelService>().CanAddDeduction(Entity))
            {
                yield return new(SharedStrings.ListItemActionVyuctovatZF, AddDeduction, ActionTypeEnum.Neutral);
            }

            if (Entity.HasRelationToAdvanceInvoiceTaxDocument)
                yield return new(SharedStrings.ListItemActionShowAdvanceInvoiceTaxDocument, ShowAdvanceInvoiceTaxDocument, ActionTypeEnum.Neutral);

            foreach (var entityAction in base.GetEntitySpecificActions())
                yield return entityAction;
        }

        private Task ShowDeduction()
        {
            return Mvx.IoCProvider.Resolve<AdvanceInvoiceViewModelService>().ShowDeduction(Entity);
        }

        private Task ShowAdvanceInvoiceTaxDocument()
        {
            return Mvx.IoCProvider.Resolve<AdvanceInvoiceViewModelService>().ShowAdvanceInvoiceTaxDocument(Entity);
        }

        private Task AddDeduction()
        {
            return HandleDeduction();
        }

        protected override async Task LoadEntityFromDatabase(AdvanceInvoice entity)
        {
            // The base load is awaited first, so the target-document info update for Entity,
            // wrapped in a one-item list, runs only after it completes.
            await base.LoadEntityFromDatabase(entity);
            Mvx.IoCProvider
                .Resolve<IDocumentIntoDocumentTransferService<
                    AdvanceInvoice,
                    DataModels.DocumentItems.AdvanceInvoiceItem,
                    AdvanceInvoiceTaxDocument,
                    DataModels.DocumentItems.AdvanceInvoiceTaxDocumentItem>>()
                .UpdateInfoOfTargetDocuments(new List<AdvanceInvoice>() { Entity });
        }

        private async Task HandleDeduction()
        {
            var validationResults = new List<ValidationResult>();
            // Passing true for validateAllProperties checks every validation attribute on Entity,
            // not only Required ones. Any failure returns before HandleAddingDeduction is reached.
            if (!Validator.TryValidateObject(Entity, new ValidationContext(Entity), validationResults, true))
            {
                var mvxMessenger = Mvx.IoCProvider.Resolve<MvvmCross.Plugin.Messenger.IMvxMessenger>();
                // When any listener exists, all errors go to it as one message; otherwise only the
                // first error's text is shown in a dialog.
                if (mvxMessenger.HasSubscriptionsFor<ValidationResultErrorMessage>())
                {
                    mvxMessenger.Publish(new ValidationResultErrorMessage(this, validationResults, typeof(AdvanceInvoice)));
                }
                else
                {
                    await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowMessageAsync(validationResults[0].ErrorMessage);
                }
                return;
            }

            await Mvx.IoCProvider.Resolve<AdvanceInvoiceViewModelService>().HandleAddingDeduction(Entity);
        }
    }
}
