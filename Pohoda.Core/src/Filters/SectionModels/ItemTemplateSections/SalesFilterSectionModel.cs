/*
 * Two flags, HasOffer and HasNotOffer, choose whether templates with an offer, templates without
 * one, or both are shown.
 */
namespace Pohoda.Core.Filters.SectionModels.ItemTemplateSections
{
    public class SalesFilterSectionModel : FilterSectionModelBase
    {
        private bool hasOffer;
        public bool HasOffer
        {
            get => hasOffer;
            set
            {
                if (hasOffer == value)
                {
                    return;
                }

                hasOffer = value;
                RaisePropertyChanged(() => HasOffer);
            }
        }

        private bool hasNotOffer;
        public bool HasNotOffer
        {
            get => hasNotOffer;
            set
            {
                if (hasNotOffer == value)
                {
                    return;
                }

                hasNotOffer = value;
                RaisePropertyChanged(() => HasNotOffer);
            }
        }

        /// <summary>
        /// The default state has both flags ticked and the empty state has neither, so a single
        /// ticked flag is neither default nor empty.
        /// </summary>
        public override bool IsDefault() => HasOffer && HasNotOffer;

        public override bool IsEmpty() => !HasOffer && !HasNotOffer;
    }
}
