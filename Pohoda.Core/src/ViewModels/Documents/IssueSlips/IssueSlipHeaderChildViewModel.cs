/*
 * Adapts the shared document header tab for issue slips by hiding the VAT payer field and exposing
 * a status combo. The selected status is not stored here. It is computed from the parent
 * document's IssueSlipStatus, so both message handlers re-raise its change notice when the parent
 * object is swapped or its status property changes. This keeps the combo in step with the model.
 */
using MvvmCross.Commands;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.NumericalSeries;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using System.Collections.Generic;
using System.Linq;

namespace Pohoda.Core.ViewModels.Documents.IssueSlips
{
    public class IssueSlipHeaderChildViewModel : DocumentHeaderChildViewModelBase<
        IssueSlip,
        IssueSlipItem,
        IssueSlipViewModel,
        IssueSlipNumericalSeries,
        IssueSlipFactory,
        IssueSlipItemViewModel
    >
    {
        public override bool ShowVatPayer => false;

        public List<IssueSlipStatusComboItem> IssueSlipStatusList => IssueSlipStatusComboItem.Values;
        
        public IssueSlipStatusComboItem SelectedIssueSlipStatus
        {
            // Returns null when no document is loaded or when no combo item matches the stored
            // status.
            get => Parent.Data == null
                ? null
                : IssueSlipStatusList.FirstOrDefault(i => i.DocumentStatus == Parent.Data?.IssueSlipStatus);
            set
            {
                // Writes straight to the document, so it needs a loaded document and a non-null
                // value.
                Parent.Data.IssueSlipStatus = value.DocumentStatus;
                RaisePropertyChanged();
            }
        }

        public override void HandleParentChange(ParentDataObjectChanged message)
        {
            base.HandleParentChange(message);
            RaisePropertyChanged(nameof(SelectedIssueSlipStatus));
        }

        public override void HandleDataChange(Messaging.AppMessages.ParentDataChanged e)
        {
            base.HandleDataChange(e);
            if (e.Property.Equals(nameof(IssueSlip.IssueSlipStatus)))
            {
                RaisePropertyChanged(nameof(SelectedIssueSlipStatus));
            }
        }
    }
}
