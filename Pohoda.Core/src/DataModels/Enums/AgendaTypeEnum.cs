/*
 * Names each agenda with a fixed number and, through DisplayAttribute, a localized title held in
 * SharedStrings. Both using aliases resolve to that one class, so either works as ResourceType.
 * Values 1 to 15 share their numbers and resource keys with MainMenuItemTypeEnum.
 */
using System.ComponentModel.DataAnnotations;

using NativeResource = Pohoda.Core.SharedStrings;
using NativeSharedResource = Pohoda.Core.SharedStrings;

namespace Pohoda.Core.DataModels.Enums
{
    /// <summary>
    /// Numeric values are persisted and exchanged, so gaps such as 14, 15 and 109 are intentional
    /// and must stay.
    /// </summary>
    public enum AgendaTypeEnum
    {
        /// <summary>
        /// Unknown has no Display attribute, so code that reads a display name for it finds no
        /// attribute and needs its own fallback. As 0, it is also what an unset field of this type
        /// holds.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// DisplayAttribute.GetName reads the static property named here from ResourceType. Because
        /// nameof is used, renaming a SharedStrings entry without updating this line fails at build
        /// time, not at lookup.
        /// </summary>
        [Display(ResourceType = typeof(NativeSharedResource), Name = nameof(NativeResource.InvoiceFVList))]
        IssuedInvoice = 1,
        [Display(ResourceType = typeof(NativeSharedResource), Name = nameof(NativeResource.AdvanceInvoiceTitle))]
        AdvanceInvoice = 2,
        [Display(ResourceType = typeof(NativeSharedResource), Name = nameof(NativeResource.InvoicePDList))]
        CashTransaction = 3,
        [Display(ResourceType = typeof(NativeSharedResource), Name = nameof(NativeResource.InvoicePRList))]
        SaleVoucher = 4,
        [Display(ResourceType = typeof(NativeSharedResource), Name = nameof(NativeResource.ReceivedOrderListTitle))]
        ReceivedOrder = 5,
        [Display(ResourceType = typeof(NativeSharedResource), Name = nameof(NativeResource.BusinessPartnerListTitle))]
        BusinessPartner = 6,
        [Display(ResourceType = typeof(NativeSharedResource), Name = nameof(NativeResource.ItemTemplateListTitle))]
        ItemTemplate = 7,
        [Display(ResourceType = typeof(NativeSharedResource), Name = nameof(NativeResource.IssueSlipListTitle))]
        IssueSlip = 8,
        [Display(ResourceType = typeof(NativeSharedResource), Name = nameof(NativeResource.IssuedOfferListTitle))]
        IssuedOffer = 9,
        [Display(ResourceType = typeof(NativeSharedResource), Name = nameof(NativeResource.AdvanceInvoiceTaxDocumentTitle))]
        AdvanceInvoiceTaxDocument = 14,
        [Display(ResourceType = typeof(NativeSharedResource), Name = nameof(NativeResource.ReceivedInvoiceTitle))]
        ReceivedInvoice = 15,
        /// <summary>
        /// This entry alone uses the NativeResource alias as its ResourceType; both aliases name
        /// the same SharedStrings type.
        /// </summary>
        [Display(ResourceType = typeof(NativeResource), Name = nameof(NativeResource.DocumentTemplateAgendaTitle))]
        DocumentTemplate = 109
    }
}
