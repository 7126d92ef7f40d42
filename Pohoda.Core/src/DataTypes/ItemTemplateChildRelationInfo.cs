/*
 * Links a parent item template to a child, with an optional quantity.
 */
using System;

namespace Pohoda.Core.DataTypes
{
    public class ItemTemplateChildRelationInfo
    {
        public Guid ParentGuid { get; set; }

        public Guid ChildGuid { get; set; }

        public decimal? Quantity { get; set; }
    }
}
