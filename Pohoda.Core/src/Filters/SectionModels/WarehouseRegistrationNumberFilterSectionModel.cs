/*
 * Adds nothing, so it behaves exactly like WarehouseFilterSectionModelBase.
 */
namespace Pohoda.Core.Filters.SectionModels
{
    public class WarehouseRegistrationNumberFilterSectionModel : WarehouseFilterSectionModelBase
    {
    }
}
