/*
 * Identifies main menu entries, each titled from SharedStrings through DisplayAttribute. Because
 * the agenda entries share numbers with AgendaTypeEnum, a cast between the two enums reaches the
 * matching entry for 1 to 15. Settings, Hardware and AboutApplication use resource keys that
 * AgendaTypeEnum does not use.
 */
using System.ComponentModel.DataAnnotations;
using NativeSharedResourceStrings = Pohoda.Core.SharedStrings;

namespace Pohoda.Core.DataModels.Enums
{
    /// <summary>
    /// Numbers under 101 match AgendaTypeEnum values, while 101 to 104 are app screens with no
    /// agenda.
    /// </summary>
    public enum MainMenuItemTypeEnum
    {
        /// <summary>
        /// Logout takes 0, the default of this enum, so a field that was never assigned reads as
        /// Logout rather than as no selection.
        /// </summary>
        [Display(ResourceType = typeof(NativeSharedResourceStrings), Name = nameof(NativeSharedResourceStrings.Logout))]
        Logout = 0,


        /// <summary>
        /// Uses the same resource key as AgendaTypeEnum.IssuedInvoice, so the menu entry and the
        /// agenda show the same title.
        /// </summary>
        [Display(ResourceType = typeof(NativeSharedResourceStrings), Name = nameof(NativeSharedResourceStrings.InvoiceFVList))]
        IssuedInvoices = 1,

        [Display(ResourceType = typeof(NativeSharedResourceStrings), Name = nameof(NativeSharedResourceStrings.AdvanceInvoiceTitle))]
        IssuedAdvanceInvoices = 2,

        [Display(ResourceType = typeof(NativeSharedResourceStrings), Name = nameof(NativeSharedResourceStrings.InvoicePDList))]
        CashTransactions = 3,

        [Display(ResourceType = typeof(NativeSharedResourceStrings), Name = nameof(NativeSharedResourceStrings.InvoicePRList))]
        SaleVouchers = 4,

        [Display(ResourceType = typeof(NativeSharedResourceStrings), Name = nameof(NativeSharedResourceStrings.ReceivedOrderListTitle))]
        ReceivedOrders = 5,

        /// <summary>
        /// Addressbook keeps value 6 of AgendaTypeEnum.BusinessPartner, and its title comes from
        /// BusinessPartnerListTitle. The menu label therefore matches the agenda list even though
        /// the member names differ.
        /// </summary>
        [Display(ResourceType = typeof(NativeSharedResourceStrings), Name = nameof(NativeSharedResourceStrings.BusinessPartnerListTitle))]
        Addressbook = 6,

        [Display(ResourceType = typeof(NativeSharedResourceStrings), Name = nameof(NativeSharedResourceStrings.ItemTemplateListTitle))]
        ItemTemplates = 7,

        [Display(ResourceType = typeof(NativeSharedResourceStrings), Name = nameof(NativeSharedResourceStrings.IssueSlipListTitle))]
        IssueSlips = 8,

        [Display(ResourceType = typeof(NativeSharedResourceStrings), Name = nameof(NativeSharedResourceStrings.IssuedOfferListTitle))]
        IssuedOffers = 9,

        [Display(ResourceType = typeof(NativeSharedResourceStrings), Name = nameof(NativeSharedResourceStrings.AdvanceInvoiceTaxDocumentTitle))]
        AdvanceInvoiceTaxDocuments = 14,

        [Display(ResourceType = typeof(NativeSharedResourceStrings), Name = nameof(NativeSharedResourceStrings.ReceivedInvoiceTitle))]
        ReceivedInvoices = 15,

        /// <summary>
        /// DocumentTemplates is 101 here but 109 in AgendaTypeEnum, although both use
        /// DocumentTemplateAgendaTitle. A plain cast of AgendaTypeEnum.DocumentTemplate gives 109,
        /// which names no member of this enum.
        /// </summary>
        [Display(ResourceType = typeof(NativeSharedResourceStrings), Name = nameof(NativeSharedResourceStrings.DocumentTemplateAgendaTitle))]
        DocumentTemplates = 101,

        [Display(ResourceType = typeof(NativeSharedResourceStrings), Name = nameof(NativeSharedResourceStrings.SettingsTitle))]
        Settings = 102,

        [Display(ResourceType = typeof(NativeSharedResourceStrings), Name = nameof(NativeSharedResourceStrings.HardwareTitle))]
        Hardware = 103,

        [Display(ResourceType = typeof(NativeSharedResourceStrings), Name = nameof(NativeSharedResourceStrings.AboutTitle))]
        AboutApplication = 104
    }
}
