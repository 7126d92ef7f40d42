/*
 * Quantity of one document item, with optional item template and registration number ids.
 */
using System;

namespace Pohoda.Core.DataTypes
{
    public class DocumentItemQuantity
    {
        public Guid Guid { get; set; }

        public Guid? ItemTemplateGuid { get; set; }

        public decimal? Quantity { get; set; }

        public Guid? RegistrationNumberId { get; set; }
    }
}
