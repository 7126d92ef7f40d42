/*
 * Adds debit-note and credit-note flags to the issued-invoice type filter and combines them with
 * the inherited invoice flag.
 */
using MvvmCross.Commands;

namespace Pohoda.Core.Filters.SectionModels.IssuedInvoiceTypeFilterSectionModels
{
    public class SlovakIssuedInvoiceTypeFilterSectionModel : IssuedInvoiceTypeFilterSectionModel
    {
        private bool isDebitNote;
        public bool IsDebitNote
        {
            get => isDebitNote;
            set
            {
                if (isDebitNote == value)
                {
                    return;
                }

                isDebitNote = value;
                RaisePropertyChanged(() => IsDebitNote);
            }
        }

        private bool isCreditNote;
        public bool IsCreditNote
        {
            get => isCreditNote;
            set
            {
                if (isCreditNote == value)
                {
                    return;
                }

                isCreditNote = value;
                RaisePropertyChanged(() => IsCreditNote);
            }
        }

        /// <summary>
        /// A selection exists when any of the three flags is set; for example, only IsDebitNote
        /// true yields true.
        /// </summary>
        public override bool CheckFilter() => base.CheckFilter() || IsCreditNote || IsDebitNote;

        /// <summary>
        /// The default state needs all three flags ticked. Unticking any one, such as IsCreditNote,
        /// makes the section non-default and, through the sealed base IsEmpty, also non-empty.
        /// </summary>
        public override bool IsDefault() => base.IsDefault() && IsCreditNote && IsDebitNote;
    }
}
