/*
 * Holds three checkbox flags for filtering advance invoice tax documents by whether a tax document
 * was created. The section reports itself as default, and as empty, only when all three flags are
 * on. Each setter returns early on an unchanged value, so RaisePropertyChanged runs only on a real
 * change.
 */
namespace Pohoda.Core.Filters.SectionModels
{
    public class AdvanceInvoiceTaxDocumentsFilterSectionModel : FilterSectionModelBase
    {
        private bool isNotCreatedAfter15Days;
        private bool isNotCreatedBefore15Days;
        private bool isCreated;

        public bool IsNotCreatedAfter15Days
        {
            get => isNotCreatedAfter15Days;
            set
            {
                if (isNotCreatedAfter15Days == value)
                {
                    return;
                }

                isNotCreatedAfter15Days = value;
                RaisePropertyChanged(() => IsNotCreatedAfter15Days);
            }
        }

        public bool IsNotCreatedBefore15Days
        {
            get => isNotCreatedBefore15Days;
            set
            {
                if (isNotCreatedBefore15Days == value)
                {
                    return;
                }

                isNotCreatedBefore15Days = value;
                RaisePropertyChanged(() => IsNotCreatedBefore15Days);
            }
        }

        public bool IsCreated
        {
            get => isCreated;
            set
            {
                if (isCreated == value)
                {
                    return;
                }

                isCreated = value;
                RaisePropertyChanged(() => IsCreated);
            }
        }

        /// <summary>
        /// Default means nothing is narrowed, so all three flags must be true. Turning any one off,
        /// e.g. IsCreated set to false, makes both IsDefault and IsEmpty return false.
        /// </summary>
        public override bool IsDefault()
        {
            return IsNotCreatedBefore15Days && IsNotCreatedAfter15Days && IsCreated;
        }

        public override bool IsEmpty()
        {
            return IsDefault();
        }
    }
}
