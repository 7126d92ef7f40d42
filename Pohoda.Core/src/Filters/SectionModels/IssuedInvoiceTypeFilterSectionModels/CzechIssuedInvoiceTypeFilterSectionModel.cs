/*
 * Adds a corrective-tax-document flag to the issued-invoice type filter and folds it into the
 * inherited checks through base calls.
 */
using MvvmCross.Commands;

namespace Pohoda.Core.Filters.SectionModels.IssuedInvoiceTypeFilterSectionModels
{
    public class CzechIssuedInvoiceTypeFilterSectionModel : IssuedInvoiceTypeFilterSectionModel
    {
        private bool isCorrectiveTaxDocument;
        public bool IsCorrectiveTaxDocument
        {
            get => isCorrectiveTaxDocument;
            set
            {
                if (isCorrectiveTaxDocument == value)
                {
                    return;
                }

                isCorrectiveTaxDocument = value;
                RaisePropertyChanged(() => IsCorrectiveTaxDocument);
            }
        }

        /// <summary>
        /// A selection exists when either the base invoice flag or this flag is set; for example,
        /// IsInvoice false and IsCorrectiveTaxDocument true gives true.
        /// </summary>
        public override bool CheckFilter() => base.CheckFilter() || IsCorrectiveTaxDocument;

        /// <summary>
        /// The default state needs every type ticked: the base invoice flag and this one.
        /// </summary>
        public override bool IsDefault() => base.IsDefault() && IsCorrectiveTaxDocument;
    }
}
