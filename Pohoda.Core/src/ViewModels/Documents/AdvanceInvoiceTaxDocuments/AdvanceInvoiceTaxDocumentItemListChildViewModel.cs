/*
 * Item list section of an advance invoice tax document. Selling prices are hidden, and every item
 * change makes the parent require online saving.
 */
using System.Collections.Generic;
using System.Threading;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.NumericalSeries;

namespace Pohoda.Core.ViewModels.Documents.AdvanceInvoiceTaxDocuments
{
    public class AdvanceInvoiceTaxDocumentItemListChildViewModel : DocumentItemListChildViewModelBase<AdvanceInvoiceTaxDocument, AdvanceInvoiceTaxDocumentItem, AdvanceInvoiceTaxDocumentViewModel, AdvanceInvoiceTaxDocumentNumericalSerie, AdvanceInvoiceTaxDocumentFactory, AdvanceInvoiceTaxDocumentItemViewModel>
    {

        #region Public properties

        /// <summary>
        /// Starts as an empty list.
        /// </summary>
        public List<AdvanceInvoiceTaxDocumentItem> ItemsToDelete { get; set; } = new List<AdvanceInvoiceTaxDocumentItem>();

        /// <inheritdoc />
        public override bool IsSellingPriceVisible => false;

        #endregion

        #region Protected methods

        protected override void AfterItemChanged(CancellationToken token)
        {
            base.AfterItemChanged(token);
            // After any item change, saving needs an internet connection. The given message
            // explains this to the user.
            Parent.ForceOnlineSaving(SharedStrings.InternetConnectionRequiredWhenSavingAdvanceInvoiceTaxDocumentWithChangedItems);
        }

        #endregion

    }
}
