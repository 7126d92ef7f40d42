/*
 * Wraps a document transfer grid row in a selectable row for a picker grid. The constructor adopts
 * the wrapped row's Guid as its own identity, stores the row and starts it unselected. The static
 * factory builds one wrapper per input row, in the input order, and returns an empty list for null
 * input.
 */
using Pohoda.Core.DataTypes.TransferGridRow;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Pohoda.Core.DataModels
{
    public class DocumentPickerGridRow<TDocumentTransferGridRowBase> : DataMemberWithGuid where TDocumentTransferGridRowBase : IDocumentTransferGridRow
    {
        public TDocumentTransferGridRowBase DocumentTransferGridRow { get; set; }

        private bool isSelected;

        /// <summary>
        /// Selection is UI state only, so it is excluded from serialization. The setter notifies on
        /// every assignment.
        /// </summary>
        [IgnoreDataMember]
        public bool IsSelected
        {
            get => isSelected;
            set
            {
                isSelected = value;
                RaisePropertyChanged(nameof(IsSelected));
            }
        }

        public System.Guid? BusinessPartnerGuid { get; set; }

        public DocumentPickerGridRow() { }

        public DocumentPickerGridRow(TDocumentTransferGridRowBase documentTransferGridRow)
        {
            // The copied Guid lets a selected wrapper be matched back to its source row.
            Guid = documentTransferGridRow.Guid;
            DocumentTransferGridRow = documentTransferGridRow;
            IsSelected = false;

        }

        public static List<DocumentPickerGridRow<TDocumentTransferGridRowBase>> CreateGridRowListFromDocument(List<TDocumentTransferGridRowBase> documentTransferGridRows)
        {
            if (documentTransferGridRows != null)
            {
                return documentTransferGridRows.Select(x => new DocumentPickerGridRow<TDocumentTransferGridRowBase>(x)).ToList();
            }

            return new List<DocumentPickerGridRow<TDocumentTransferGridRowBase>>();
        }
    }
}
