/*
 * Six flags choose which item-template kinds are included: card, text, service, complete, product
 * and suite. Each setter stores its value and notifies only on a change. The two checks below mark
 * the extremes, all kinds ticked and no kind ticked, and any partial selection falls between them.
 */
namespace Pohoda.Core.Filters.SectionModels.ItemTemplateSections
{
    public class ItemTemplateTypeFilterSectionModel : FilterSectionModelBase
    {
        private bool isCard;
        public bool IsCard
        {
            get => isCard;
            set
            {
                if (isCard == value)
                {
                    return;
                }

                isCard = value;
                RaisePropertyChanged(() => IsCard);
            }
        }

        private bool isText;
        public bool IsText
        {
            get => isText;
            set
            {
                if (isText == value)
                {
                    return;
                }

                isText = value;
                RaisePropertyChanged(() => IsText);
            }
        }

        private bool isService;
        public bool IsService
        {
            get => isService;
            set
            {
                if (isService == value)
                {
                    return;
                }

                isService = value;
                RaisePropertyChanged(() => IsService);
            }
        }

        private bool isComplete;
        public bool IsComplete
        {
            get => isComplete;
            set
            {
                if (isComplete == value)
                {
                    return;
                }

                isComplete = value;
                RaisePropertyChanged(() => IsComplete);
            }
        }

        private bool isProduct;
        public bool IsProduct
        {
            get => isProduct;
            set
            {
                if (isProduct == value)
                {
                    return;
                }

                isProduct = value;
                RaisePropertyChanged(() => IsProduct);
            }
        }

        private bool isSuite;
        public bool IsSuite
        {
            get => isSuite;
            set
            {
                if (isSuite == value)
                {
                    return;
                }

                isSuite = value;
                RaisePropertyChanged(() => IsSuite);
            }
        }

        /// <summary>
        /// The default state has every kind ticked, so no kind is left out of the selection.
        /// </summary>
        public override bool IsDefault() => IsCard && IsText && IsService && IsComplete && IsProduct && IsSuite;

        /// <summary>
        /// The empty state has no kind ticked. For example, only IsCard and IsService true gives a
        /// section that is neither default nor empty, so both checks must be read together to
        /// recognise a partial selection.
        /// </summary>
        public override bool IsEmpty() => !IsCard && !IsText && !IsService && !IsComplete && !IsProduct && !IsSuite;
    }
}
