/*
 * Creates and clones issued invoices. Instantiate fills the due date, tax date and constant symbol
 * from the session company's settings. Cloning copies the header fields and then rebuilds the item
 * list. While rebuilding, items that liquidate an advance invoice are skipped and each copy's
 * transfer flag is cleared. SpecificClone then recomputes the due and tax dates from the clone's
 * own date.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataTypes.Results;
using Pohoda.Core.Helpers;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Util;
using DocumentTypeEnum = Velsara.Common.Constants.Enums.DocumentTypeEnum;

namespace Pohoda.Core.DataFactory
{
    /// <summary>
    /// Trida <c>IssuedInvoiceFactory</c> reprezentuje tovarni tridu vytvarejici instance vydane faktury
    ///</summary>        
    public class IssuedInvoiceFactory : IssuedInvoiceFactoryBase<IssuedInvoice, IssuedInvoiceItem>
    {
        public override async Task<IssuedInvoice> Instantiate()
        {
            var item = await base.Instantiate();
            if (item == null)
                return null;

            // Without a session company, DateDue and SymConst keep whatever the base set, but the
            // tax date is still aligned with the issue date.
            if(App.Session.Company != null)
                item.DateDue = await DocumentHelper.GetDueDate(item.Date, item.Guid, DocumentTypeEnum.IssuedInvoice, item.BusinessPartnerGuid, item.PaymentTypeGuid);

            item.DateTax = item.Date;
            
            if (App.Session.Company != null)
                item.SymConst = App.Session.Company.InvSymConst;

            return await Task.FromResult(item);
        }

        protected override async Task<IssuedInvoice> CloneDocumentInstance(IssuedInvoice document)
        {
            var clone = await base.CloneDocumentInstance(document);
            clone.SymConst = document.SymConst;
            clone.SymSpec = document.SymSpec;
            clone.DateDue = document.DateDue;
            clone.DateTax = document.DateTax;
            clone.PaymentTypeGuid = document.PaymentTypeGuid;

            clone.Items = new List<IssuedInvoiceItem>();
            await CloneDocumentItemsInstance(document, clone);

            return clone;
        }

        protected override async Task CloneDocumentItemsInstance(IssuedInvoice document, IssuedInvoice clonedDocument)
        {
            // The loop runs over the filtered list, not document.Items, so any item dropped by the
            // filter never reaches the clone.
            var itemsForClone = await FilterDocumentItemsByUserStorageRightsAndShowAlert(document.Items);
            var documentItemCloneResults = new List<DocumentItemCloneResult<IssuedInvoiceItem>>();
            var itemFactory = GetItemFactory();
            
            foreach (var documentItem in itemsForClone)
            {
                // Advance-invoice liquidation items get no clone result and no place in the new
                // item list.
                if (documentItem.Transferred == TransferTypeEnum.LiquidationFromAdvanceInvoice)
                    continue;

                var documentItemCloneResult = await itemFactory.CloneDocumentItemInstance(documentItem);
                documentItemCloneResults.Add(documentItemCloneResult);

                var issuedInvoiceItem = documentItemCloneResult.DocumentItem;
                // This runs after the item factory has mapped Transferred, so every cloned invoice
                // item ends up as None whatever that mapping produced.
                issuedInvoiceItem.Transferred = TransferTypeEnum.None;
                clonedDocument.Items.Add(issuedInvoiceItem);
            }

            // This runs once every copy is in clonedDocument.Items. It pairs the original item
            // list with the cloned one.
            SetParentItemGuid(document.Items, clonedDocument.Items);

            await itemFactory.ProcessDocumentItemResultsAndShowMessageIfNeeded(documentItemCloneResults);
        }

        protected override async Task<CommonOperationResult> SpecificClone(IssuedInvoice clone, IssuedInvoice originalDocument)
        {
            // If the base checks fail, their result is returned before any date is recomputed.
            var commonOperationResult = await base.SpecificClone(clone, originalDocument);
            if (!commonOperationResult.IsOk)
                return commonOperationResult;

            // The due date is recomputed from the clone's date, partner and payment type, with the
            // original's Guid passed as the source. It replaces the due date copied in
            // CloneDocumentInstance.
            clone.DateDue = await DocumentHelper.GetDueDate(clone.Date, originalDocument.Guid, DocumentTypeEnum.IssuedInvoice, clone.BusinessPartnerGuid, clone.PaymentTypeGuid);
            clone.DateTax = clone.Date;

            await CloneForeignCurrencyProperties(clone, originalDocument);
            RemoveRelationToReceivedOrderIfNeeded(clone.Items);

            return commonOperationResult;
        }

        public override DocumentItemFactory<IssuedInvoice, IssuedInvoiceItem>
            GetItemFactory()
        {
            return new IssuedInvoiceItemFactory();
        }
    }
}
