/*
 * Holds one line of an eKasa document as a plain model whose rules are declared by data-annotation
 * attributes and not checked in code, so they take effect only when a validator is run over the
 * object. Display names and error texts are looked up by key in the Strings resource. Price,
 * quantity and percentage limits come from the ValidationConstants strings. The item type chosen
 * here is what FITEMH turns into its printer sub-command through GetEkasaCommand.
 */
using Velsara.eKasa.DataModels.Enums;
using Velsara.eKasa.Resources;
using System.ComponentModel.DataAnnotations;

namespace Velsara.eKasa.DataModels
{
    /// <summary>
    /// Required on the decimal, bool and enum properties never fails, because those types cannot be
    /// null; a zero price or an item type of 0, which has no member, still passes it. Only the
    /// Range and StringLength attributes constrain those values. Quantity, UnitPrice and
    /// TotalPriceWithVat share the price limits, while TaxRateValue and DiscountPercentage share
    /// the percentage limits. Name is capped at 42 characters, the same figure FITEMT passes with
    /// the item name to ConvertStringToString, and Unit is capped at 9, the figure FITEMU passes.
    /// CanceledSaleVoucherNumber and EkasaReturnType carry no attributes, so validation checks
    /// neither of them.
    /// </summary>
    public class EkasaDocumentItem
    {
        #region Properties

        /// <summary>
        /// VAT rate for this item.
        /// </summary>
        [Display(ResourceType = typeof(Strings), Name = "DocumentItemTaxRateType")]
        [Required(ErrorMessageResourceName = nameof(Strings.FieldRequiredValidation), ErrorMessageResourceType = typeof(Strings))]
        public EkasaTaxRateTypeEnum TaxRateType { get; set; }

        /// <summary>
        /// Value of the VAT rate for this item.
        /// </summary>
        [Display(ResourceType = typeof(Strings), Name = "DocumentItemTaxRateValue")]
        [Required(ErrorMessageResourceName = nameof(Strings.FieldRequiredValidation), ErrorMessageResourceType = typeof(Strings))]
        [Range(typeof(decimal), ValidationConstants.PercentMin, ValidationConstants.PercentMax, ErrorMessageResourceName = nameof(Strings.FieldRangeValidation), ErrorMessageResourceType = typeof(Strings))]
        public decimal TaxRateValue { get; set; }

        /// <summary>
        /// Name of the document item.
        /// </summary>
        [Display(ResourceType = typeof(Strings), Name = "DocumentItemName")]
        [Required(ErrorMessageResourceName = nameof(Strings.FieldRequiredValidation), ErrorMessageResourceType = typeof(Strings))]
        [StringLength(42, ErrorMessageResourceName = nameof(Strings.FieldLengthValidation), ErrorMessageResourceType = typeof(Strings))]
        public string Name { get; set; }

        /// <summary>
        /// Unit of document item.
        /// </summary>
        [Display(ResourceType = typeof(Strings), Name = "DocumentItemUnit")]
        [StringLength(9, ErrorMessageResourceName = nameof(Strings.FieldLengthValidation), ErrorMessageResourceType = typeof(Strings))]
        public string Unit { get; set; }

        /// <summary>
        /// Quantity of document item.
        /// </summary>
        [Display(ResourceType = typeof(Strings), Name = "DocumentItemQuantity")]
        [Required(ErrorMessageResourceName = nameof(Strings.FieldRequiredValidation), ErrorMessageResourceType = typeof(Strings))]
        [Range(typeof(decimal), ValidationConstants.PriceMin, ValidationConstants.PriceMax, ErrorMessageResourceName = nameof(Strings.FieldRangeValidation), ErrorMessageResourceType = typeof(Strings))]
        public decimal Quantity { get; set; }

        /// <summary>
        /// Unit price of document item.
        /// </summary>
        [Display(ResourceType = typeof(Strings), Name = "DocumentItemUnitPrice")]
        [Required(ErrorMessageResourceName = nameof(Strings.FieldRequiredValidation), ErrorMessageResourceType = typeof(Strings))]
        [Range(typeof(decimal), ValidationConstants.PriceMin, ValidationConstants.PriceMax, ErrorMessageResourceName = nameof(Strings.FieldRangeValidation), ErrorMessageResourceType = typeof(Strings))]
        public decimal UnitPrice { get; set; }

        /// <summary>
        /// Total price of document item with VAT.
        /// </summary>
        [Display(ResourceType = typeof(Strings), Name = "DocumentItemTotalPriceWithVat")]
        [Required(ErrorMessageResourceName = nameof(Strings.FieldRequiredValidation), ErrorMessageResourceType = typeof(Strings))]
        [Range(typeof(decimal), ValidationConstants.PriceMin, ValidationConstants.PriceMax, ErrorMessageResourceName = nameof(Strings.FieldRangeValidation), ErrorMessageResourceType = typeof(Strings))]
        public decimal TotalPriceWithVat { get; set; }

        /// <summary>
        /// Item discount in percentage.
        /// </summary>
        /// <remarks>
        /// Example: 1.5% is 1,5
        /// </remarks>
        [Display(ResourceType = typeof(Strings), Name = "DocumentItemDiscountPercentage")]
        [Required(ErrorMessageResourceName = nameof(Strings.FieldRequiredValidation), ErrorMessageResourceType = typeof(Strings))]
        [Range(typeof(decimal), ValidationConstants.PercentMin, ValidationConstants.PercentMax, ErrorMessageResourceName = nameof(Strings.FieldRangeValidation), ErrorMessageResourceType = typeof(Strings))]
        public decimal DiscountPercentage { get; set; }

        /// <summary>
        /// Indicates if price includes VAT.
        /// </summary>
        [Display(ResourceType = typeof(Strings), Name = "DocumentItemIsPriceWithVat")]
        [Required(ErrorMessageResourceName = nameof(Strings.FieldRequiredValidation), ErrorMessageResourceType = typeof(Strings))]
        public bool IsPriceWithVat { get; set; }

        /// <summary>
        /// Number of sale document that the returned document cancel.
        /// </summary>
        public string CanceledSaleVoucherNumber { get; set; }

        /// <summary>
        /// Returned documet type.
        /// </summary>
        public EkasaReturnTypeEnum EkasaReturnType { get; set; }

        /// <summary>
        /// Document type eKasa.
        /// </summary>
        [Display(ResourceType = typeof(Strings), Name = "DocumentItemType")]
        [Required(ErrorMessageResourceName = nameof(Strings.FieldRequiredValidation), ErrorMessageResourceType = typeof(Strings))]
        public EkasaDocumentItemTypeEnum EkasaDocumentItemType { get; set; }

        #endregion
    }
}
