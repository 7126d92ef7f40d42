/*
 * Builds the action menu for an EET document info record, titled with its document number. The
 * record only summarises a document, so LoadEntityFromDatabase first loads the full receipt cash
 * transaction or sale voucher, with its children, into EetDocument. The print and send actions
 * then dispatch on that document's type to the matching concrete print or EET service.
 */
using DocumentTypeEnum = Velsara.Common.Constants.Enums.DocumentTypeEnum;
using MvvmCross;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Eet;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Services.EntityActionMenuProviders.Common;
using Pohoda.Core.Services.PrintEntity;
using Pohoda.Core.Services.ViewModelServices.Eet;
using System.Collections.Generic;
using System.Threading.Tasks;
using Velsara.Common.Constants.Enums;

namespace Pohoda.Core.Services.EntityActionMenuProviders
{
    public class EetDocumentInfoActionMenuProvider : EntityActionMenuProviderBase<EetDocumentInfo>
    {
        private IEetDocument EetDocument { get; set; }

        protected override string MenuMessage => Entity.DocumentNumber;

        protected override async Task LoadEntityFromDatabase(EetDocumentInfo entity)
        {
            // The record's filter type picks the loading service. For any other type, or a null
            // record, EetDocument is not assigned here, while Entity is still set.
            switch(entity?.DocumentType)
            {
                case DocumentTypeForFilterEnum.ReceiptCashTransaction:
                    EetDocument = await Mvx.IoCProvider.Resolve<ReceiptCashTransactionService>().GetEntityWithChildrenAsync(entity.Guid);
                    break;
                case DocumentTypeForFilterEnum.SaleVoucher:
                    EetDocument = await Mvx.IoCProvider.Resolve<SaleVoucherService>().GetEntityWithChildrenAsync(entity.Guid);
                    break;
            }

            Entity = entity;
        }

        protected override IEnumerable<EntityAction> GetEntitySpecificActions()
        {
            // Printing is always offered; the send action is null when the loaded document can't
            // be sent to EET.
            yield return GetPrintEetDocumentAction();
            yield return GetSendToEetAction();
        }

        private EntityAction GetPrintEetDocumentAction()
            => new EntityAction(SharedStrings.ListItemActionPrintReceipt, ShowPrintPicker);

        private Task ShowPrintPicker()
        {
            // Dispatch uses the loaded document's own type, not the record's filter type, and
            // casts to the concrete class each print service expects; other types complete without
            // printing.
            switch(EetDocument.DocumentType)
            {
                case DocumentTypeEnum.ReceiptCashTransaction:
                    return Mvx.IoCProvider.Resolve<ReceiptCashTransactionPrintService>().SetDocument((ReceiptCashTransaction)EetDocument).ShowPrintReceiptPicker();
                case DocumentTypeEnum.SaleVoucher:
                    return Mvx.IoCProvider.Resolve<SaleVoucherPrintService>().SetDocument((SaleVoucher)EetDocument).ShowPrintReceiptPicker();
                default:
                    return Task.CompletedTask;
            }

        }

        private EntityAction GetSendToEetAction()
        {
            if(!MPohodaEetClient.CanSendToEet(EetDocument))
            {
                return null;
            }

            return new EntityAction(SharedStrings.ListItemActionSendToEet, SendToEet);
        }

        private Task SendToEet()
        {
            // EetDocument is typed only as IEetDocument, so each case casts it and resolves the
            // EET service for that concrete class; other types send nothing.
            switch(EetDocument.DocumentType)
            {
                case DocumentTypeEnum.ReceiptCashTransaction:
                    return Mvx.IoCProvider.Resolve<ReceiptCashTransactionEetViewModelService>().SendToEet((ReceiptCashTransaction)EetDocument);
                case DocumentTypeEnum.SaleVoucher:
                    return Mvx.IoCProvider.Resolve<SaleVoucherEetViewModelService>().SendToEet((SaleVoucher)EetDocument);
                default:
                    return Task.CompletedTask;
            }
        }
    }
}
