/*
 * Base for warehouse sections: default and empty while no warehouse Guid is selected. Both
 * auto-properties change silently and publish no recompute message.
 */
using System;
using System.Collections.Generic;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Filters.SectionModels
{
    public abstract class WarehouseFilterSectionModelBase : FilterSectionModelBase, IWarehouseFilterSectionModel
    {
        public Guid? SelectedWarehouseId { get; set; }

        public override bool IsDefault() => this.SelectedWarehouseId.IsNullOrEmpty();
        public override bool IsEmpty() => this.IsDefault();
        public List<string> WarehouseWithFollowingNodes { get; set; } = new List<string>();
    }
}
