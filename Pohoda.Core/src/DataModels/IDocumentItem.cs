/*
 * One line of a document: template link, code, text and note, quantity and unit, discount, unit
 * price, price and VAT at an integer rate. It also carries a master Guid, an optional parent item
 * Guid with an int relation type, and Grid-prefixed display values.
 */
using System;
using Velsara.Common.Constants.Enums;

namespace Pohoda.Core.DataModels
{
    public interface IDocumentItem : IGuidSupport
    {
        Guid? ItemTemplateGuid { get; set; }

        string Code { get; set; }

        int Order { get; set; }

        string Text { get; set; }

        string Note { get; set; }

        /// <summary>
        /// Quantity and UnitPrice are nullable while Price and PriceVAT are not, so a line can hold
        /// a price with no unit data.
        /// </summary>
        decimal? Quantity { get; set; }

        string Unit { get; set; }

        decimal DiscountPercentage { get; set; }

        decimal? UnitPrice { get; set; }

        int? ItemTemplateType { get; set; }

        decimal Price { get; set; }

        int RateVAT { get; set; }

        bool PayVAT { get; set; }

        decimal PriceVAT { get; set; }

        bool ReverseCharge { get; set; }

        decimal TotalPriceWithVat { get; }

        decimal QuantityOnApi { get; set; }

        bool IsDeleted { get; set; }

        /// <summary>
        /// MasterGuid is required, while ParentItemGuid stays null for a line with no parent item.
        /// </summary>
        Guid MasterGuid { get; set; }

        Guid? ParentItemGuid { get; set; }

        int RelationType { get; set; }

        decimal GridTotalPrice { get; }

        decimal GridPriceVat { get; }

        decimal GridPrice { get; }

        decimal? GridUnitPrice { get; }

        Guid? CentreGuid { get; set; }

        Guid? ActivityGuid { get; set; }

        bool IsDeleteable { get; }
    }
}
