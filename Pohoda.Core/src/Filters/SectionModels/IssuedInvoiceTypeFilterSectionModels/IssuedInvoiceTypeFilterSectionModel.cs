/*
 * Base issued-invoice type filter section with one IsInvoice flag. Locale-specific subclasses add
 * further type flags and extend CheckFilter and IsDefault by combining their flags with the base
 * result.
 */
using MvvmCross.Commands;
using Pohoda.Core.Constants;
using Pohoda.Core.Util;

namespace Pohoda.Core.Filters.SectionModels.IssuedInvoiceTypeFilterSectionModels
{
    public class IssuedInvoiceTypeFilterSectionModel : FilterSectionModelBase, IIssuedInvoiceTypeFilterSectionModel
    {
        private bool isInvoice;
        public bool IsInvoice
        {
            get => isInvoice;
            set
            {
                if (isInvoice == value)
                {
                    return;
                }

                isInvoice = value;
                RaisePropertyChanged(() => IsInvoice);
            }
        }

        /// <summary>
        /// Virtual so that subclasses can OR their own flags onto this result.
        /// </summary>
        public virtual bool CheckFilter() => IsInvoice;

        public override bool IsDefault() => IsInvoice;

        /// <summary>
        /// Sealed, so every subclass's emptiness follows its own IsDefault override, and a section
        /// with all types ticked counts as empty.
        /// </summary>
        public sealed override bool IsEmpty() => IsDefault();
    }
}
