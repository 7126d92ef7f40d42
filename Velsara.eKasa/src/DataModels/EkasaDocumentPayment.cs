using Velsara.eKasa.Resources;
using System.ComponentModel.DataAnnotations;

namespace Velsara.eKasa.DataModels
{
    /// <summary>
    /// EkasaDocumentPayment
    /// </summary>
    public class EkasaDocumentPayment
    {
        #region Properties

        /// <summary>
        /// Received amount for this document payment converted to home currency.
        /// </summary>
        [Display(ResourceType = typeof(Strings), Name = "DocumentPaymentReceivedAmountInHomeCurrency")]
        [Required(ErrorMessageResourceName = nameof(Strings.FieldRequiredValidation), ErrorMessageResourceType = typeof(Strings))]
        [Range(typeof(decimal), ValidationConstants.PriceMin, ValidationConstants.PriceMax, ErrorMessageResourceName = nameof(Strings.FieldRangeValidation), ErrorMessageResourceType = typeof(Strings))]
        public decimal ReceivedAmountInHomeCurrency { get; set; }

        /// <summary>
        /// Payment type name.
        /// </summary>
        [Display(ResourceType = typeof(Strings), Name = "DocumentPaymentPaymentTypeNameForFiscalPrint")]
        [Required(ErrorMessageResourceName = nameof(Strings.FieldRequiredValidation), ErrorMessageResourceType = typeof(Strings))]
        [StringLength(20, ErrorMessageResourceName = nameof(Strings.FieldLengthValidation), ErrorMessageResourceType = typeof(Strings))]
        public string PaymentTypeNameForFiscalPrint { get; set; }

        /// <summary>
        /// Five cent rounding.
        /// </summary>
        public decimal FiveCentRounding { get; set; }

        #endregion
    }
}
