/*
 * Builds the action menu for a receipt cash transaction, putting a
 * create-advance-invoice-tax-document action ahead of the inherited document actions. That action
 * appears only for a VAT-paying company when the creation service says the transaction qualifies.
 * Running it asks the same service to create the documents, then opens either the single result or
 * the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Services.AdvanceInvoiceTaxDocumentCreationService;
using Pohoda.Core.Services.EntityActionMenuProviders.Common;
using Pohoda.Core.Services.ViewModelServices;

namespace Pohoda.Core.Services.EntityActionMenuProviders.Documents
{
    public class ReceiptCashTransactionActionMenuProvider : DocumentActionMenuProvider<ReceiptCashTransaction>
    {
        /// <summary>
        /// This is an iterator, so the company and service checks run when the menu is enumerated,
        /// not when this method is called.
        /// </summary>
        protected override IEnumerable<EntityAction> GetEntitySpecificActions()
        {
            if (App.Session.Company.PayerType == PayerTypeEnum.VatPayer &&
                Mvx.IoCProvider.Resolve<IAdvanceInvoiceTaxDocumentCreationService>().CanCreateAdvanceInvoiceTaxDocumentFromCashTransaction(Entity))
            {
                yield return new EntityAction(SharedStrings.ListItemActionCreateAdvanceInvoiceTaxDocument,
                    () => CreateAdvanceInvoiceDocumentsFromCashTransaction());
            }
            

            foreach (var entityAction in base.GetEntitySpecificActions())
            {
                yield return entityAction;
            }
        }
        
        private Task CreateAdvanceInvoiceDocumentsFromCashTransaction()
        {
            return HandleAdvanceInvoiceTaxDocumentsCreation();
        }
        
        private async Task HandleAdvanceInvoiceTaxDocumentsCreation()
        {
            var advanceInvoiceTaxDocuments = await Mvx.IoCProvider.Resolve<IAdvanceInvoiceTaxDocumentCreationService>()
                .CreateAdvanceInvoiceTaxDocumentFromCashTransaction(Entity);

            // Nothing is shown when the service returns null or an empty collection; a single
            // document opens by its Guid, and two or more open the list instead.
            if (advanceInvoiceTaxDocuments == null || !advanceInvoiceTaxDocuments.Any())
            {
                return;
            }

            var viewModelService = Mvx.IoCProvider.Resolve<ReceiptCashTransactionViewModelService>();
            if (advanceInvoiceTaxDocuments.Count == 1)
            {
                await viewModelService.ShowAdvanceInvoiceTaxDocument(advanceInvoiceTaxDocuments.First().Guid);
            }
            else
            {
                await viewModelService.ShowAdvanceInvoiceTaxDocumentList();
            }
        }
    }
}
