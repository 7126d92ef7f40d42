/*
 * Turns a transferred item template into document items, one item per registration number unit
 * where that applies. The registration number path is used only when all of these hold: the app
 * supports registration numbers, the item carries mapped registration numbers, and its type is
 * supported by the document service and by the company. Each mapped registration number then
 * produces its own items. Otherwise the template is processed once without one. Non-batch types
 * are split into single-unit items, while batch or unsupported types give one item with the whole
 * quantity. Items come from the factory with the currently selected selling price.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross;
using Pohoda.Core.Components.SellingPrices;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataTypes;
using Pohoda.Core.DataTypes.Results;
using Pohoda.Core.EntityService;
using Pohoda.Core.Extensions;
using Pohoda.Core.Util;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Services.TransferServices
{
    [IocRegisterIncludingInterfacesAsMultiInstance]
    public class RegistrationNumberTransferToDocumentService: IRegistrationNumberTransferToDocumentService
    {
        public IEnumerable<DocumentItemFromItemTemplateResult<TDocumentItem>> TransferItemTemplateWithRegistrationNumberToDocument<TDocument, TDocumentItem>(TransferredItemTemplateInfo item, DocumentItemFactory<TDocument, TDocumentItem> factory, TDocument document)
                where TDocument : Document<TDocumentItem>, new()
                where TDocumentItem : DocumentItem, new()
        {
            var documentService = Mvx.IoCProvider.Resolve<IDocumentService<TDocument>>();
            
            // All four conditions must hold. An empty map falls through to the plain path at the
            // end.
            if (AppFeatureDetection.AreRegistrationNumbersSupported
                && item.TransferredRegistrationNumberQuantityMap.Count > 0
                && item.Entity.RegistrationNumberType.In(documentService.SupportedRegistrationNumberTypes)
                && item.Entity.RegistrationNumberType.In(AppFeatureDetection.SupportedRegistrationNumbersByCompany))
            {
                var registrationNumberInfoList = item.TransferredRegistrationNumberQuantityMap
                                                     .Select(registrationNumberInfo => registrationNumberInfo.Value);

                var documentItemList = new List<DocumentItemFromItemTemplateResult<TDocumentItem>>();

                // AddRange enumerates each lazy sequence at once, so the quantity changes it makes
                // happen here, in map order.
                foreach (var registrationNumberInfo in registrationNumberInfoList)
                    documentItemList.AddRange(GetDocumentItemFromItemTemplateResults(item, factory, document, documentService, registrationNumberInfo));

                return documentItemList;
            }

            // This sequence is lazy: the loop and its quantity changes run only when the caller
            // enumerates it.
            return GetDocumentItemFromItemTemplateResults(item, factory, document, documentService);
        }

        private static IEnumerable<DocumentItemFromItemTemplateResult<TDocumentItem>> GetDocumentItemFromItemTemplateResults<TDocument, TDocumentItem>(
            TransferredItemTemplateInfo item, DocumentItemFactory<TDocument, TDocumentItem> factory, TDocument document, IDocumentService documentService, TransferredRegistrationNumberInfo registrationNumberInfo = null)
            where TDocument : Document<TDocumentItem>, new()
            where TDocumentItem : DocumentItem, new()
        {
            // A registration number's own quantity takes precedence over the template quantity for
            // the loop count.
            var transferredQuantity = item.TransferredQuantity;
            if (registrationNumberInfo != null)
                transferredQuantity = registrationNumberInfo.TransferredQuantity;

            // Zero template quantity, batch types and unsupported types give one pass. Otherwise
            // one pass is made per unit of the absolute quantity. Example: a quantity of -3 gives
            // loopCount 3. A fractional 0.5 gives 0.5, and the loop below then runs once.
            var loopCount = item.TransferredQuantity == decimal.Zero

                            || item.Entity.RegistrationNumberType.IsBatch()
                            || item.Entity.RegistrationNumberType.NotIn(documentService.SupportedRegistrationNumberTypes)
                            || item.Entity.RegistrationNumberType.NotIn(AppFeatureDetection.SupportedRegistrationNumbersByCompany)
                                ? decimal.One
                                : Math.Abs(transferredQuantity);

            for (var i = 0; i < loopCount; i++)
            {
                // The template quantity is overwritten in place. For non-batch supported types, 3
                // becomes 1 on the first pass and stays 1 afterwards, so three items of quantity 1
                // are created.
                item.TransferredQuantity = DetermineTransferredQuantityForRegistrationNumberFromTransferredItemTemplateInfo(item, documentService);
                if (registrationNumberInfo != null)
                    registrationNumberInfo.TransferredQuantity = DetermineTransferredQuantityForRegistrationNumberFromTransferredRegistrationNumberInfo(registrationNumberInfo, documentService);

                // The selling price picker is resolved for each item, so each item takes whatever
                // price is selected when it is created.
                yield return factory.InstantiateFromItemTemplate(item, document, Mvx.IoCProvider.Resolve<ISellingPricePicker>().SelectedSellingPrice, registrationNumberInfo);
            }
        }

        /// <summary>
        /// Keeps the template quantity for batch or unsupported types. Otherwise the quantity is
        /// clamped to a single unit.
        /// </summary>
        private static decimal DetermineTransferredQuantityForRegistrationNumberFromTransferredItemTemplateInfo(TransferredItemTemplateInfo itemTemplateInfo, IDocumentService documentService)
        {
            return itemTemplateInfo.Entity.RegistrationNumberType.IsBatch()
                   || itemTemplateInfo.Entity.RegistrationNumberType.NotIn(documentService.SupportedRegistrationNumberTypes)
                   || itemTemplateInfo.Entity.RegistrationNumberType.NotIn(AppFeatureDetection.SupportedRegistrationNumbersByCompany)
                       ? itemTemplateInfo.TransferredQuantity
                       : GetTransferredQuantityFromTransferredItemInfo(itemTemplateInfo);
        }

        /// <summary>
        /// Applies the same rule as above to the registration number's own quantity.
        /// </summary>
        private static decimal DetermineTransferredQuantityForRegistrationNumberFromTransferredRegistrationNumberInfo(TransferredRegistrationNumberInfo registrationNumberInfo, IDocumentService documentService)
        {
            return registrationNumberInfo.Entity.RegistrationNumberType.IsBatch()
                   || registrationNumberInfo.Entity.RegistrationNumberType.NotIn(documentService.SupportedRegistrationNumberTypes)
                   || registrationNumberInfo.Entity.RegistrationNumberType.NotIn(AppFeatureDetection.SupportedRegistrationNumbersByCompany)
                       ? registrationNumberInfo.TransferredQuantity
                       : GetTransferredQuantityFromTransferredItemInfo(registrationNumberInfo);
        }

        /// <summary>
        /// Clamps a quantity to the range -1 to 1: 5 gives 1, -4 gives -1, and 0.5 or 0 stay as
        /// they are.
        /// </summary>
        private static decimal GetTransferredQuantityFromTransferredItemInfo<TEntity>(TransferredItemInfoBase<TEntity> transferredItemInfo) where TEntity : IGuidSupport 
        {
            if (transferredItemInfo.TransferredQuantity > decimal.One)
                return decimal.One;

            if (transferredItemInfo.TransferredQuantity < decimal.Zero)
                return decimal.MinusOne;

            return transferredItemInfo.TransferredQuantity;
        }
    }
}
