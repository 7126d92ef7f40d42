/*
 * Adds a free-text contract to the center and activity filter. The section is default only when
 * the base conditions hold and Contract is null or whitespace.
 */
using Velsara.Common.Extensions;

namespace Pohoda.Core.Filters.SectionModels
{
    public class DocumentCenterAndActivityFilterSectionModel : CenterAndActivityFilterSectionModelBase
    {
        private string contract;

        public string Contract
        {
            get => contract;
            set
            {
                if (contract == value)
                {
                    return;
                }

                contract = value;
                RaisePropertyChanged(nameof(Contract));
            }
        }

        public override bool IsDefault()
        {
            // The inherited IsEmpty calls this virtual override, so a non-blank contract makes the
            // section non-empty as well as non-default.
            return base.IsDefault() && Contract.IsNullOrWhiteSpace();
        }
    }
}
