using System;
using System.Collections.Generic;

namespace Pohoda.Core.Filters.SectionModels
{
    /// <summary>
    /// Rozhraní pro sekci ve filtru o skladech a skladových odstavcích
    /// </summary>
    public interface IWarehouseFilterSectionModel : IFilterSectionModel
    {
        /// <summary>
        /// ID vybraného skladu, ke kterému nemusí nutně existovat skladový odstavec.
        /// 
        /// Property slouží k tomu,aby v listu 
        /// definovaném v proměnné WarehouseWithFollowingNodes
        /// je definován jako první prvek list s vybraným skladem
        /// </summary>
        Guid? SelectedWarehouseId { get; set; }


        /// <summary>
        /// Property obsahující seznam skladů, včetně skladových odstavců
        /// vyhovujících skladům definované v seznamu.
        /// 
        /// Property je seznam,
        /// kde v prvním prvku je ID vybraného skladu, pokud existuje.
        /// Ve zbývajícím seznamu jsou pak vázané skladové odstavce.
        /// Pokud není tato proměnná naditializována, pak v seznamu
        /// je definován jenom jeden prvek s hodnotou null
        /// </summary>
        List<string> WarehouseWithFollowingNodes { get; }

        /// <summary>
        /// Redeclared here; in this section the default state covers the warehouse selection,
        /// together with the rule about the first list element.
        /// </summary>
        bool IsDefault();

        /// <summary>
        /// Redeclared here; an empty section adds no warehouse condition to the query.
        /// </summary>
        bool IsEmpty();
    }
}
