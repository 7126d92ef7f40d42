/*
 * Lists the four issued invoice kinds, numbered from 0 so that IssuedInvoice is the default value.
 */
using System.ComponentModel.DataAnnotations;
using Velsara.Common.Resources;

namespace Velsara.Common.Constants.Enums
{
    /// <summary>
    /// Kind of an issued invoice; display names come from the Strings resources.
    /// </summary>
    public enum InvoiceTypeEnum
    {
        /// <summary>
        /// Name is a key into Strings because ResourceType is set, so the shown text is looked up
        /// from that resource.
        /// </summary>
        [Display(Name = "InvoiceType_IssuedInvoice", ResourceType = typeof(Strings))]
        IssuedInvoice = 0,
        [Display(Name = "InvoiceType_IssuedInvoiceCorrectiveTaxDocument", ResourceType = typeof(Strings))]
        IssuedInvoiceCorrectiveTaxDocument = 1,
        [Display(Name = "InvoiceType_IssuedInvoiceCreditNote", ResourceType = typeof(Strings))]
        IssuedInvoiceCreditNote = 2,
        [Display(Name = "InvoiceType_IssuedInvoiceDebitNote", ResourceType = typeof(Strings))]
        IssuedInvoiceDebitNote = 3
    }
}
