/*
 * Item view model for issue slips. It differs from the shared base only by always showing the
 * transferred quantity field.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataFactory;

namespace Pohoda.Core.ViewModels.Documents.IssueSlips
{
    public class IssueSlipItemViewModel : DocumentItemViewModelBase<
        IssueSlip, 
        IssueSlipItem, 
        IssueSlipFactory
    >
    {
        public override bool IsTransferredQuantityVisible => true;
    }
}
