using Pohoda.Core.Filters.SectionModels;

namespace Pohoda.Core.Filters.AgendaFilterModels
{
    /// <summary>
    /// Rozhraní pro filtry agendy, které mají v sobě začazený filtr obsahující seznam
    /// skladů včetně odstavců vyhovující skladům uvedeným v seznamu skladů
    /// </summary>
    public interface IWarehouseNavigationSupportAgendaFilterModel : IAgendaFilterModel
    {
        /// <summary>
        /// Sekce filtru, která obsahuje informace o stromu obsahujícím sklady a skladových odstavcích
        /// </summary>
        IWarehouseFilterSectionModel WarehouseFilterSectionModel { get; }
    }
}
