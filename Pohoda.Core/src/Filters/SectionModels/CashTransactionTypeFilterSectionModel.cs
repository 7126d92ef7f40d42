/*
 * A filter section with flags for receipts and issues. It counts as default, and as empty, only
 * when both kinds are selected.
 */
namespace Pohoda.Core.Filters.SectionModels
{
    public class CashTransactionTypeFilterSectionModel : FilterSectionModelBase
    {
        private bool isReceipt;
        private bool isIssue;

        public bool IsReceipt
        {
            get => isReceipt;
            set
            {
                if (isReceipt == value)
                {
                    return;
                }

                isReceipt = value;
                RaisePropertyChanged(nameof(IsReceipt));
            }
        }

        public bool IsIssue
        {
            get => isIssue;
            set
            {
                if (isIssue == value)
                {
                    return;
                }

                isIssue = value;
                RaisePropertyChanged(nameof(IsIssue));
            }
        }

        /// <summary>
        /// Default requires both flags, e.g. IsReceipt alone selected is not default.
        /// </summary>
        public override bool IsDefault() => IsReceipt && IsIssue;

        public override bool IsEmpty() => IsDefault();
    }
}
