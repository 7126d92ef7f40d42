/*
 * Both checkboxes are enabled only when the filter's supported types equal every
 * RegistrationNumberType value. SequenceEqual also requires the same order as EnumHelper returns.
 * Neither flag raises a change notification in this class.
 */
using System.Linq;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Filters.SectionModels.ItemTemplateSections;
using Velsara.Common.Util;

namespace Pohoda.Core.Filters.SectionViewModels;

public class RegistrationNumberForRegistrationNumberFilterSectionViewModel : RegistrationNumberFilterSectionViewModelBase<RegistrationNumberForRegistrationNumberFilterSectionModel>
{
    public bool IsHasSerialNumberEnabled => CompareSupportedRegistrationNumberTypes();

    public bool IsHasBatchEnabled => CompareSupportedRegistrationNumberTypes();

    private bool CompareSupportedRegistrationNumberTypes()
    {
        return Filter.SupportedRegistrationNumberTypes.SequenceEqual(EnumHelper.GetEnumValues<RegistrationNumberType>());
    }
}
