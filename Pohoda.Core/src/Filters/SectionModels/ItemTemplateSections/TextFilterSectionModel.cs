/*
 * Two free-text criteria, Text and Note, with setters that raise a notification only when the
 * value changes.
 */
using MvvmCross.Commands;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Filters.SectionModels.ItemTemplateSections
{
    public class TextFilterSectionModel : FilterSectionModelBase
    {
        private string text;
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

        private string note;
        public string Note
        {
            get => note;
            set
            {
                if (note == value)
                {
                    return;
                }

                note = value;
                RaisePropertyChanged(() => Note);
            }
        }

        /// <summary>
        /// The section is default while both texts pass IsNullOrWhiteSpace; any non-blank Text or
        /// Note makes it non-default.
        /// </summary>
        public override bool IsDefault() => Text.IsNullOrWhiteSpace() && Note.IsNullOrWhiteSpace();

        /// <summary>
        /// This uses the same condition as IsDefault, so the two checks always agree.
        /// </summary>
        public override bool IsEmpty() => Text.IsNullOrWhiteSpace() && Note.IsNullOrWhiteSpace();
    }
}
