/*
 * Returns the drawable id for a menu action label by comparing the bound string with shared
 * localized action labels in order, returning 0 when nothing matches. Most of its labels also
 * appear in ActionMenuDroidIconValueConverter.SetIcon with the same drawables. Unlike SetIcon, it
 * returns the id instead of setting it on a menu item. Its sync details branch tests
 * ListItemActionSyncDetails where SetIcon tests SynchronizationDetails.
 */
using Pohoda.Core;
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Pohoda.Droid.Converters
{
    public class MenuItemDroidIconValueConverter : MvxValueConverter<string, int>
    {
        /// <summary>
        /// Comparison uses string ==, which is ordinal and case-sensitive and does not throw on
        /// null.
        /// </summary>
        protected override int Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == SharedStrings.ListItemActionDelete)
            {
                return Resource.Drawable.material_icon_delete;
            }
            if (value == SharedStrings.ListItemActionCreateDocument)
            {
                return Resource.Drawable.material_icon_menu_ic_add;
            }
            if (value == SharedStrings.ListItemActionCall)
            {
                return Resource.Drawable.material_icon_call;
            }
            if (value == SharedStrings.ListItemActionMail
                || value == SharedStrings.ListItemActionSendByEmail)
            {
                return Resource.Drawable.material_icon_email;
            }
            if (value == SharedStrings.ListItemActionCopy)
            {
                return Resource.Drawable.material_icon_copy;
            }
            if (value == SharedStrings.ListItemActionPreview)
            {
                return Resource.Drawable.material_icon_preview;
            }
            if (value == SharedStrings.ListItemActionShare)
            {
                return Resource.Drawable.material_icon_share;
            }
            if (value == SharedStrings.ListItemActionPay)
            {
                return Resource.Drawable.material_icon_payment;
            }
            // VyuctovatZF and TransferToInvoice return the same document drawable.
            if (value == SharedStrings.ListItemActionVyuctovatZF)
            {
                return Resource.Drawable.ic_document_icon;
            }
            if (value == SharedStrings.ListItemActionZobrazitFV)
            {
                return Resource.Drawable.material_icon_preview_enchanted;
            }
            if (value == SharedStrings.ListItemActionPrintReceipt)
            {
                return Resource.Drawable.material_icon_print_receipt;
            }
            if (value == SharedStrings.ListItemActionSyncDetails)
            {
                return Resource.Drawable.material_icon_sync_details;
            }
            if (value == SharedStrings.TransferToInvoice)
            {
                return Resource.Drawable.ic_document_icon;
            }
            if (value == SharedStrings.TransferToIssueSlip)
            {
                return Resource.Drawable.ic_warehouse_state;
            }
            if (value == SharedStrings.ListItemActionRefund)
            {
                return Resource.Drawable.material_icon_refund;
            }
            // Any label not listed above returns 0, including labels SetIcon does handle, such as
            // ShowIssuedInvoice or the invoice correction actions.
            return 0;
        }
    }
}
