/*
 * Picks an Android drawable for an action menu item by matching the item's label text against
 * shared localized action strings, then sets it on the item directly. Branches are tested top to
 * bottom and the first equal label wins, so if two shared strings ever held the same text, only
 * the earlier branch's icon would show. A label that matches nothing leaves the item's current
 * icon unchanged. A few labels choose their drawable by whether the app runs in Slovak locale.
 */
using Pohoda.Core;

namespace Pohoda.Droid.Converters
{
    public static class ActionMenuDroidIconValueConverter
    {
        /// <summary>
        /// The match is on the displayed text, so value must be exactly one of the shared strings.
        /// A null value throws NullReferenceException at the first Equals call. A label that
        /// differs only in case or whitespace falls through every branch and sets no icon.
        /// </summary>
        public static void SetIcon(Android.Views.IMenuItem menuItem, string value)
        {
            if (value.Equals(SharedStrings.ListItemActionDelete))
            {
                menuItem.SetIcon(Resource.Drawable.material_icon_delete);
            }
            else if (value.Equals(SharedStrings.ListItemActionCreateDocument))
            {
                menuItem.SetIcon(Resource.Drawable.material_icon_menu_ic_add);
            }
            else if (value.Equals(SharedStrings.ListItemActionCall))
            {
                menuItem.SetIcon(Resource.Drawable.material_icon_call);
            }
            else if (value.Equals(SharedStrings.ListItemActionMail) ||
                value.Equals(SharedStrings.ListItemActionSendByEmail))
            {
                menuItem.SetIcon(Resource.Drawable.material_icon_email);
            }
            else if (value.Equals(SharedStrings.ListItemActionCopy))
            {
                menuItem.SetIcon(Resource.Drawable.material_icon_copy);
            }
            else if (value.Equals(SharedStrings.ListItemActionPreview))
            {
                menuItem.SetIcon(Resource.Drawable.material_icon_preview);
            }
            else if (value.Equals(SharedStrings.ListItemActionShare))
            {
                menuItem.SetIcon(Resource.Drawable.material_icon_share);
            }
            else if (value.Equals(SharedStrings.ListItemActionPay))
            {
                menuItem.SetIcon(Resource.Drawable.material_icon_payment);
            }
            else if (value.Equals(SharedStrings.ListItemActionVyuctovatZF))
            {
                // The same document drawable is reused for this action, for TransferToInvoice and
                // for CreatesIssuedInvoice.
                menuItem.SetIcon(Resource.Drawable.ic_document_icon);
            }
            else if (value.Equals(SharedStrings.ListItemActionZobrazitFV))
            {
                // Shares its drawable with ShowIssuedInvoice further down.
                menuItem.SetIcon(Resource.Drawable.material_icon_preview_enchanted);
            }
            else if (value.Equals(SharedStrings.ListItemActionPrintReceipt))
            {
                menuItem.SetIcon(Resource.Drawable.material_icon_print_receipt);
            }
            else if (value.Equals(SharedStrings.SynchronizationDetails))
            {
                menuItem.SetIcon(Resource.Drawable.material_icon_sync_details);
            }
            else if (value.Equals(SharedStrings.TransferToInvoice))
            {
                menuItem.SetIcon(Resource.Drawable.ic_document_icon);
            }
            else if (value.Equals(SharedStrings.ShowIssuedInvoice))
            {
                menuItem.SetIcon(Resource.Drawable.material_icon_preview_enchanted);
            }
            else if (value.Equals(SharedStrings.CreatesIssuedInvoice))
            {
                menuItem.SetIcon(Resource.Drawable.ic_document_icon);
            }
            else if (value.Equals(SharedStrings.CreatesAdvanceInvoice))
            {
                menuItem.SetIcon(Resource.Drawable.ic_document_10);
            }
            else if (value.Equals(SharedStrings.ShowIssuedAdvanceInvoice))
            {
                menuItem.SetIcon(Resource.Drawable.ic_document);
            }
            else if (value.Equals(SharedStrings.TransferToIssueSlip))
            {
                menuItem.SetIcon(Resource.Drawable.ic_warehouse_state);
            }
            else if (value == SharedStrings.ListItemActionRefund)
            {
                menuItem.SetIcon(Resource.Drawable.material_icon_refund);
            }
            else if (value.Equals(SharedStrings.ShowIssueSlip))
            {
                menuItem.SetIcon(Resource.Drawable.material_icon_arrow);
            }
            else if (value.Equals(SharedStrings.ShowReceivedOrder))
            {
                menuItem.SetIcon(Resource.Drawable.material_icon_received_order);
            }
            else if (value.Equals(SharedStrings.TransferToReceivedOrder))
            {
                menuItem.SetIcon(Resource.Drawable.material_icon_received_order_new);
            }
            else if (value.Equals(SharedStrings.ShowIssuedOffer))
            {
                // Slovak locale gets the plain issued-offer drawable and every other locale gets
                // the mirrored one. The flag is read on each SetIcon call.
                menuItem.SetIcon(Core.Util.ApplicationLocale.IsSlovak ?
                    Resource.Drawable.ic_cz_sk_file_issued_offer_96 : Resource.Drawable.ic_cz_sk_file_issued_offer_96_mirrored);
            }
            else if (value.Equals(SharedStrings.TransferToSaleVoucher))
            {
                menuItem.SetIcon(Resource.Drawable.material_icon_sale_voucher);
            }
            else if (value.Equals(SharedStrings.ShowSaleVoucher))
            {
                // Slovak locale gets a dedicated sale voucher drawable, and other locales get the
                // activated variant.
                menuItem.SetIcon(Core.Util.ApplicationLocale.IsSlovak ?
                    Resource.Drawable.material_icon_sale_voucher_sk : Resource.Drawable.material_icon_sale_voucher_activated);
            }
            else if (value.Equals(SharedStrings.IssuedInvoiceCorrectiveTaxDocument)
                || value.Equals(SharedStrings.IssuedInvoiceDebitNote)
                || value.Equals(SharedStrings.IssuedInvoiceCreditNote))
            {
                menuItem.SetIcon(Resource.Drawable.ic_document_2);
            }
            else if (value.Equals(SharedStrings.ListItemActionCreateAdvanceInvoiceTaxDocument))
            {
                // The create and show actions for advance invoice tax documents both use
                // ic_document_11.
                menuItem.SetIcon(Resource.Drawable.ic_document_11);
            }
            else if (value.Equals(SharedStrings.ListItemActionShowCashTransaction))
            {
                menuItem.SetIcon(Resource.Drawable.material_icon_ip_vouchers);
            }
            else if (value.Equals(SharedStrings.ListItemActionShowAdvanceInvoiceTaxDocument))
            {
                menuItem.SetIcon(Resource.Drawable.ic_document_11);
            }
        }
    }
}
