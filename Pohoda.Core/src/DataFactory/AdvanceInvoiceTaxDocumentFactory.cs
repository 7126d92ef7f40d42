/*
 * Specializes the accountable-document factory for advance invoice tax documents. New documents
 * get a tax date equal to their document date, clones also copy the accounting date, and the
 * variable-symbol step is left empty. Item creation and cloning go to the item factory that
 * GetItemFactory returns.
 */
using Pohoda.Core.DataModels.DocumentItems;
using System;
using System.Threading.Tasks;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.DataFactory
{
    public class AdvanceInvoiceTaxDocumentFactory : AccountableDocumentFactory<AdvanceInvoiceTaxDocument, AdvanceInvoiceTaxDocumentItem>
    {
        public override DocumentItemFactory<AdvanceInvoiceTaxDocument, AdvanceInvoiceTaxDocumentItem> GetItemFactory()
        {
            return new AdvanceInvoiceTaxDocumentItemFactory();
        }

        public override async Task<AdvanceInvoiceTaxDocument> Instantiate()
        {
            var document = await base.Instantiate();

            // Copies the date that base.Instantiate already set, so the tax date and the document
            // date start out equal.
            document.DateTax = document.Date;

            return document;
        }

        protected override async Task<AdvanceInvoiceTaxDocument> CloneDocumentInstance(AdvanceInvoiceTaxDocument document)
        {
            var instance = await base.CloneDocumentInstance(document);

            instance.DateAccounting = document.DateAccounting;

            return instance;
        }

        /// <summary>
        /// Empty override, so no variable symbol is loaded for this document type.
        /// </summary>
        protected override void LoadSymVar(ref AdvanceInvoiceTaxDocument document)
        {

        }
    }
}
