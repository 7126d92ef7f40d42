/*
 * Maps a document's runtime type to the price service that fits its direction of stock movement,
 * then resolves that service from the MvvmCross IoC container. The map is built on first use and
 * kept for the singleton's lifetime. Received invoices and expense cash transactions map to the
 * adding-quantity (purchase price) service. Every other listed type maps to the removing-quantity
 * service.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Util;
using System;
using System.Collections.Generic;

namespace Pohoda.Core.Services.ItemTemplatePriceServices
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public class ItemTemplatePriceForDocumentResolver
    {
        private Dictionary<Type, Type> itemTemplatePriceForDocumentServiceTypeByEntityType;
        /// <summary>
        /// Lookup matches exact types only, so a subclass of a listed document type is not found.
        /// Each new document type that needs a price needs its own entry here.
        /// </summary>
        private Dictionary<Type, Type> ItemTemplatePriceForDocumentServiceTypeByEntityType => itemTemplatePriceForDocumentServiceTypeByEntityType ??= new Dictionary<Type, Type>
        {
            { typeof(IssuedInvoice), typeof(ItemTemplatePriceForRemovingStorageQuantityDocumentService) },
            { typeof(IssuedInvoiceCorrectiveTaxDocument), typeof(ItemTemplatePriceForRemovingStorageQuantityDocumentService) },
            { typeof(IssuedInvoiceCreditNote), typeof(ItemTemplatePriceForRemovingStorageQuantityDocumentService) },
            { typeof(IssuedInvoiceDebitNote), typeof(ItemTemplatePriceForRemovingStorageQuantityDocumentService) },
            { typeof(AdvanceInvoice), typeof(ItemTemplatePriceForRemovingStorageQuantityDocumentService) },
            { typeof(IssueSlip), typeof(ItemTemplatePriceForRemovingStorageQuantityDocumentService) },
            { typeof(ReceivedOrder), typeof(ItemTemplatePriceForRemovingStorageQuantityDocumentService) },
            { typeof(ReceiptCashTransaction), typeof(ItemTemplatePriceForRemovingStorageQuantityDocumentService) },
            { typeof(ExpenseCashTransaction), typeof(ItemTemplatePriceForAddingStorageQuantityDocumentService) },
            { typeof(SaleVoucher), typeof(ItemTemplatePriceForRemovingStorageQuantityDocumentService) },
            { typeof(ItemTemplate), typeof(ItemTemplatePriceForRemovingStorageQuantityDocumentService) },
            { typeof(DocumentTemplate), typeof(ItemTemplatePriceForRemovingStorageQuantityDocumentService) },
            { typeof(IssuedOffer), typeof(ItemTemplatePriceForRemovingStorageQuantityDocumentService) },
            { typeof(ReceivedInvoice), typeof(ItemTemplatePriceForAddingStorageQuantityDocumentService) },
        };

        public IItemTemplatePriceDocumentService GetItemTemplatePriceServiceByDocumentType(Type documentType)
        {
            // An unlisted type throws KeyNotFoundException at once; there is no fallback to a
            // default price source.
            if (!ItemTemplatePriceForDocumentServiceTypeByEntityType.TryGetValue(documentType, out Type serviceType))
            {
                throw new KeyNotFoundException($"Key for value {documentType} was not found.");
            }

            // The service is resolved on each call and not cached here. Resolve(Type) returns
            // object, so the result is checked against the interface before it is returned.
            object service = MvvmCross.Mvx.IoCProvider.Resolve(serviceType);

            if (!(service is IItemTemplatePriceDocumentService itemTemplatePriceDocumentService))
            {
                throw new Exception($"Unexpected type of service. Expected: IItemTemplatePriceDocumentService, actual: {service.GetType().Name}");
            }

            return itemTemplatePriceDocumentService;
        }
    }
}
