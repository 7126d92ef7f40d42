/*
 * Creates and clones received invoices. Instantiate gets the due date from the liabilities helper
 * and takes the constant symbol from the company's liabilities setting. Cloning copies the
 * symbols, due date, reverse charge and payment type, then rebuilds the items. SpecificClone then
 * recomputes the due date, sets the tax date to now and copies the supplier bank details.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Helpers;
using Velsara.Common.Extensions;
using Velsara.Common.Util;

namespace Pohoda.Core.DataFactory
{
    /// <summary>
    /// Trida <c>ReceivedInvoiceFactory</c> reprezentuje tovarni tridu vytvarejici instance prijate faktury
    ///</summary>        
    public class ReceivedInvoiceFactory : AccountableDocumentFactory<ReceivedInvoice, ReceivedInvoiceItem>
    {
        public override async Task<ReceivedInvoice> Instantiate()
        {
            var item = await base.Instantiate();
            if (item == null)
                return null;

            // Without a session company, the due date and constant symbol keep their base values,
            // but the tax date is still set to the document date.
            if(App.Session.Company != null)
                item.DateDue = await DocumentHelper.GetDueDateForLiabilities<ReceivedInvoice>(item.Date, item.BusinessPartnerGuid, item.PaymentTypeGuid, sourceDocumentGuid: item.Guid);
            item.DateTax = item.Date;
            if (App.Session.Company != null)
                item.SymConst = App.Session.Company.SymConstForLiabilities;

            return await Task.FromResult(item);
        }

        protected override async Task<ReceivedInvoice> CloneDocumentInstance(ReceivedInvoice document)
        {
            var clone = await base.CloneDocumentInstance(document);
            clone.SymConst = document.SymConst;
            clone.SymSpec = document.SymSpec;
            clone.DateDue = document.DateDue;
            // Reverse charge is copied here, while the issued-invoice clone does not copy it.
            clone.ReverseCharge = document.ReverseCharge;
            clone.PaymentTypeGuid = document.PaymentTypeGuid;  

            clone.Items = new List<ReceivedInvoiceItem>();
            await CloneDocumentItemsInstance(document, clone);

            return clone;
        }

        protected override async Task<CommonOperationResult> SpecificClone(
            ReceivedInvoice clone, ReceivedInvoice originalDocument)
        {
            // If the base checks fail, their result is returned before any field below is changed.
            var commonOperationResult = await base.SpecificClone(clone, originalDocument);
            if (!commonOperationResult.IsOk)
                return commonOperationResult;

            // The due date is recomputed from the clone's date, partner and payment type, with the
            // original's Guid as sourceDocumentGuid. This overwrites the due date copied in
            // CloneDocumentInstance.
            clone.DateDue = await DocumentHelper.GetDueDateForLiabilities<ReceivedInvoice>(clone.Date, clone.BusinessPartnerGuid, clone.PaymentTypeGuid, sourceDocumentGuid: originalDocument.Guid);
            // The tax date uses the current local date and time rather than the clone's Date,
            // unlike Instantiate, where DateTax equals Date.
            clone.DateTax = System.DateTime.Now;
            clone.SupplierBankCode = originalDocument.SupplierBankCode;
            clone.SupplierAccountNumber = originalDocument.SupplierAccountNumber;
            clone.MessageForRecipient = originalDocument.MessageForRecipient;

            await CloneForeignCurrencyProperties(clone, originalDocument);
            return commonOperationResult;
        }

        /// <summary>
        /// No variable symbol is loaded for received invoices.
        /// </summary>
        protected override void LoadSymVar(ref ReceivedInvoice document) {}

        public override DocumentItemFactory<ReceivedInvoice, ReceivedInvoiceItem> 
            GetItemFactory()
        {
            return new ReceivedInvoiceItemFactory();
        }

        protected override ReceivedInvoice LoadText(ReceivedInvoice item)
        {
            item.Text = App.Session.Company.ReceivedInvoiceText;
            return item;
        }
    }
}
