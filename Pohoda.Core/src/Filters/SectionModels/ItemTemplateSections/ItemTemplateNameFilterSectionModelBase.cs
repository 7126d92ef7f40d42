/*
 * Abstract base for name searches over item templates. It holds a name, a search text and three
 * switches that choose whether the text is also matched against code, EAN and PLU. Setters notify
 * only on a real change, and subclasses refine IsDefault and IsEmpty through base calls.
 */
using MvvmCross.Commands;
using Velsara.Common.Extensions;
using System.Linq.Expressions;

namespace Pohoda.Core.Filters.SectionModels.ItemTemplateSections
{   
    public abstract class ItemTemplateNameFilterSectionModelBase : FilterSectionModelBase
    {
        private string name;
        public string Name
        {
            get => name;
            set
            {
                if (name == value)
                {
                    return;
                }

                name = value;
                RaisePropertyChanged(() => Name);
            }
        }

        /// <summary>
        /// Among the checks shown here, Name is read only by IsDefault, while Text is also read by
        /// IsEmpty.
        /// </summary>
        private string text;
        /// <summary>
        /// Vyhledávaný výraz pro název zobrazovaný a kód.
        /// </summary>
        public string Text
        {
            get => text;
            set
            {
                if (text == value)
                {
                    return;
                }

                text = value;
                RaisePropertyChanged(() => Text);
            }
        }

        private bool shouldSearchInCode;
        public bool ShouldSearchInCode
        {
            get => shouldSearchInCode;
            set
            {
                if (shouldSearchInCode == value)
                {
                    return;
                }

                shouldSearchInCode = value;
                RaisePropertyChanged(() => ShouldSearchInCode);
            }
        }

        private bool shouldSearchInEan;
        public bool ShouldSearchInEan
        {
            get => shouldSearchInEan;
            set
            {
                if (shouldSearchInEan == value)
                {
                    return;
                }

                shouldSearchInEan = value;
                RaisePropertyChanged(() => ShouldSearchInEan);
            }
        }

        private bool shouldSearchInPlu;
        public bool ShouldSearchInPlu
        {
            get => shouldSearchInPlu;
            set
            {
                if (shouldSearchInPlu == value)
                {
                    return;
                }

                shouldSearchInPlu = value;
                RaisePropertyChanged(() => ShouldSearchInPlu);
            }
        }

        /// <summary>
        /// The default state needs both texts blank and all three search switches on. Turning off
        /// any switch, for example ShouldSearchInPlu, makes the section non-default even when no
        /// text has been entered.
        /// </summary>
        public override bool IsDefault() => Name.IsNullOrWhiteSpace() && Text.IsNullOrWhiteSpace() && ShouldSearchInCode && ShouldSearchInEan && ShouldSearchInPlu;

        public override bool IsEmpty() => !Text.IsNullOrWhiteSpace() && !ShouldSearchInCode && !ShouldSearchInEan && !ShouldSearchInPlu;
    }
}
