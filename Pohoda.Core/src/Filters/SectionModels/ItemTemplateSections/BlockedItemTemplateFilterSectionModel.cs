/*
 * Four flags select which item templates are shown by block state: unblocked, reserved, complained
 * and ordered. Default and empty are opposite extremes here rather than the same state, so callers
 * must check each one separately.
 */
namespace Pohoda.Core.Filters.SectionModels.ItemTemplateSections
{
    public class BlockedItemTemplateFilterSectionModel : FilterSectionModelBase
    {
        private bool unblockedItemTemplate;
        public bool UnblockedItemTemplate
        {
            get => unblockedItemTemplate;
            set
            {
                if (unblockedItemTemplate == value)
                {
                    return;
                }

                unblockedItemTemplate = value;
                RaisePropertyChanged(() => UnblockedItemTemplate);
            }
        }

        private bool isReserved;
        public bool IsReserved
        {
            get => isReserved;
            set
            {
                if (isReserved == value)
                {
                    return;
                }

                isReserved = value;
                RaisePropertyChanged(() => IsReserved);
            }
        }

        private bool isComplained;
        public bool IsComplained
        {
            get => isComplained;
            set
            {
                if (isComplained == value)
                {
                    return;
                }

                isComplained = value;
                RaisePropertyChanged(() => IsComplained);
            }
        }

        private bool isOrdered;
        public bool IsOrdered
        {
            get => isOrdered;
            set
            {
                if (isOrdered == value)
                {
                    return;
                }

                isOrdered = value;
                RaisePropertyChanged(() => IsOrdered);
            }
        }

        /// <summary>
        /// The default state has all four flags ticked.
        /// </summary>
        public override bool IsDefault() => UnblockedItemTemplate && IsReserved && IsComplained && IsOrdered;

        /// <summary>
        /// The empty state has none of the flags ticked. A mixed state, such as only IsReserved
        /// true, is neither default nor empty.
        /// </summary>
        public override bool IsEmpty() => !UnblockedItemTemplate && !IsReserved && !IsComplained && !IsOrdered;
    }
}
