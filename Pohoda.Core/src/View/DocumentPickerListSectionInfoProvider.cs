/*
 * Groups document picker rows into list sections. Rows in the selected group go under one fixed
 * section, and every other row goes under a section for the month of its date. While a search
 * keyword is set, the month title is wrapped in a search caption. The view model passed to the
 * constructor is consulted on each call, and the base class caches each result per row Guid.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataTypes.TransferGridRow;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.Documents.DocumentPickers;
using Velsara.Common.Extensions;

namespace Pohoda.Core.View
{
    public class DocumentPickerListSectionInfoProvider<TDocument, TDocumentItem, TTargetDocument, TTargetDocumentItem, TDocumentTransferGridRow>
        : ListSectionInfoProviderBase<DocumentPickerGridRow<TDocumentTransferGridRow>>
        where TDocument : Document<TDocumentItem>, new()
        where TDocumentItem : DocumentItem, new()
        where TTargetDocument : Document<TTargetDocumentItem>, new()
        where TTargetDocumentItem : DocumentItem, new()
        where TDocumentTransferGridRow : IDocumentTransferGridRow
    {
        private readonly DocumentPickerViewModelBase<TDocument, TDocumentItem, TTargetDocument, TTargetDocumentItem, TDocumentTransferGridRow> viewModel;

        /// <summary>
        /// Negative, so it cannot collide with the month ids from GetHeaderInfoDefault, which are
        /// six-digit positive numbers.
        /// </summary>
        private const int SelectedItemsSectionId = -2;

        public DocumentPickerListSectionInfoProvider(
            DocumentPickerViewModelBase<TDocument, TDocumentItem, TTargetDocument, TTargetDocumentItem, TDocumentTransferGridRow> viewModel)
        {
            this.viewModel = viewModel;
        }

        protected override ListSectionInfo GetHeaderInfo(DocumentPickerGridRow<TDocumentTransferGridRow> item)
        {
            if (viewModel.IsItemInSelectedItemGroup(item))
            {
                return ListSectionInfo.Create(SelectedItemsSectionId, SharedStrings.SelectedDocuments);
            }

            // The search check runs after the selection check, so a selected row keeps the
            // selected section during a search.
            if (StringExtensions.IsNullOrWhiteSpace(viewModel.SearchKeyword) == false)
            {
                var headerInfo = GetHeaderInfoDefault(item);
                // GetHeaderInfoDefault builds a new object on every call, so rewriting the title
                // here does not affect other rows.
                headerInfo.Title = string.Format(SharedStrings.SearchedDocuments, headerInfo.Title);
                return headerInfo;
            }

            return GetHeaderInfoDefault(item);
        }

        private ListSectionInfo GetHeaderInfoDefault(DocumentPickerGridRow<TDocumentTransferGridRow> item)
        {
            // "yyyyMM" gives the four-digit year followed by the two-digit month, so all rows of
            // one month share an id and a later month gets a larger number. "Y" gives the current
            // culture's year-and-month pattern as the title.
            var id = int.Parse(item.DocumentTransferGridRow.Date.ToString("yyyyMM"));
            var title = item.DocumentTransferGridRow.Date.ToString("Y");
            return ListSectionInfo.Create(id, title);
        }
    }
}
