using Velsara.eKasa.Responses.Results;
using Velsara.eKasa.Resources;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Velsara.eKasa.DataModels
{
    /// <summary>
    /// EKasa document.
    /// </summary>
    public class EkasaDocument
    {
        #region Properties

        /// <summary>
        /// Uid/guid of the document for pair sale and cancel documents in EET.
        /// </summary>
        /// <remarks>
        /// Example: 8cf860f2-84ed-49b0-ae74-650d967d3ac0
        /// </remarks>
        [Display(ResourceType = typeof(Strings), Name = nameof(DocumentId))]
        [Required(ErrorMessageResourceName = nameof(Strings.FieldRequiredValidation), ErrorMessageResourceType = typeof(Strings))]
        public Guid DocumentId { get; set; }

        /// <summary>
        /// Document number.
        /// </summary>
        /// <remarks>
        /// Example: 000A
        /// </remarks>
        [Display(ResourceType = typeof(Strings), Name = nameof(DocumentNumber))]
        [Required(ErrorMessageResourceName = nameof(Strings.FieldRequiredValidation), ErrorMessageResourceType = typeof(Strings))]
        [StringLength(32, ErrorMessageResourceName = nameof(Strings.FieldLengthValidation), ErrorMessageResourceType = typeof(Strings))]
        public string DocumentNumber { get; set; }

        /// <summary>
        /// Document total price with VAT.
        /// </summary>
        [Display(ResourceType = typeof(Strings), Name = nameof(TotalPriceWithVat))]
        [Required(ErrorMessageResourceName = nameof(Strings.FieldRequiredValidation), ErrorMessageResourceType = typeof(Strings))]
        [Range(typeof(decimal), ValidationConstants.PriceMin, ValidationConstants.PriceMax, ErrorMessageResourceName = nameof(Strings.FieldRangeValidation), ErrorMessageResourceType = typeof(Strings))]
        public decimal TotalPriceWithVat { get; set; }

        /// <summary>
        /// List of document items.
        /// </summary>
        public List<EkasaDocumentItem> EkasaDocumentItems { get; set; }

        /// <summary>
        /// List of payments for document.
        /// </summary>
        public List<EkasaDocumentPayment> EkasaDocumentPayments { get; set; }

        /// <summary>
        /// Card payment result info.
        /// </summary>
        public CardPaymentResult CardPaymentResult { get; set; }
        
        #endregion

        #region Constructors

        /// <summary>
        /// Creates new Ekasa document.
        /// </summary>
        public EkasaDocument()
        {
            // Both lists start empty so items and payments can be added without null checks.
            EkasaDocumentItems = new List<EkasaDocumentItem>();
            EkasaDocumentPayments = new List<EkasaDocumentPayment>();
        }

        #endregion
    }
}
