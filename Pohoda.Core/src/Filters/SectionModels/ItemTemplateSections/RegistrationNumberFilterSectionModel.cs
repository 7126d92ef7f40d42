/*
 * Completes the base by requiring a blank registration number and all three kind flags, including
 * IsWithoutRegistrationNumber, for the default state.
 */
using Velsara.Common.Extensions;

namespace Pohoda.Core.Filters.SectionModels.ItemTemplateSections
{   
    public class RegistrationNumberFilterSectionModel : RegistrationNumberFilterSectionModelBase
    {
        public override bool IsDefault() => RegistrationNumber.IsNullOrEmpty() && HasSerialNumber && HasBatch && IsWithoutRegistrationNumber;
    }
}
