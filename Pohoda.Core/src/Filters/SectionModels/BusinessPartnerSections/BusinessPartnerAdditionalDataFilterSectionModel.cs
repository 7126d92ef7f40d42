/*
 * Holds three free-text criteria, Group, Key and Message, for a business-partner additional-data
 * filter section and reports whether the section is untouched. Each setter stores its value and
 * raises a change notification only when the new value differs, so bound views refresh once per
 * real change.
 */
using MvvmCross.Commands;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Filters.SectionModels.BusinessPartnerSections
{
    public class BusinessPartnerAdditionalDataFilterSectionModel : FilterSectionModelBase
    {
        private string group;
        public string Group
        {
            get => group;
            set
            {
                if (group == value)
                {
                    return;
                }

                group = value;
                RaisePropertyChanged(() => Group);
            }
        }

        private string key;
        public string Key
        {
            get => key;
            set
            {
                if (key == value)
                {
                    return;
                }

                key = value;
                RaisePropertyChanged(() => Key);
            }
        }

        private string message;
        public string Message
        {
            get => message;
            set
            {
                if (message == value)
                {
                    return;
                }

                message = value;
                RaisePropertyChanged(() => Message);
            }
        }

        /// <summary>
        /// The section is default only while all three texts pass IsNullOrWhiteSpace; a single
        /// non-blank field, such as Key = "A", makes it non-default.
        /// </summary>
        public override bool IsDefault() => Group.IsNullOrWhiteSpace() && Key.IsNullOrWhiteSpace() && Message.IsNullOrWhiteSpace();

        /// <summary>
        /// Empty and default are the same state here, so clearing every field also makes the
        /// section empty.
        /// </summary>
        public override bool IsEmpty() => IsDefault();
    }
}
