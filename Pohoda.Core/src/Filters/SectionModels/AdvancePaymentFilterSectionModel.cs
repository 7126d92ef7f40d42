/*
 * Holds paid and unpaid checkbox flags for an advance payment filter. The section counts as
 * default, and as empty, only when both are checked, since then no payment state is left out.
 */
namespace Pohoda.Core.Filters.SectionModels
{
    public class AdvancePaymentFilterSectionModel : FilterSectionModelBase
    {
        private bool notPayed;
        private bool isPayed;

        public bool NotPayed
        {
            get => notPayed;
            set
            {
                if (notPayed == value)
                {
                    return;
                }

                notPayed = value;
                RaisePropertyChanged(() => NotPayed);
            }
        }

        public bool IsPayed
        {
            get => isPayed;
            set
            {
                if (isPayed == value)
                {
                    return;
                }

                isPayed = value;
                RaisePropertyChanged(() => IsPayed);
            }
        }

        /// <summary>
        /// For example, NotPayed false with IsPayed true gives false, so the section is treated as
        /// active.
        /// </summary>
        public override bool IsDefault()
        {
            return IsPayed && NotPayed;
        }

        public override bool IsEmpty()
        {
            return IsDefault();
        }
    }
}
