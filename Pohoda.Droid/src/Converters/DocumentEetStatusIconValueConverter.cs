/*
 * Maps an EET document status to the drawable resource id of its status icon for MvvmCross
 * bindings, in either a small or a normal size. The converter parameter "small" selects the small
 * set; any other parameter, null included, selects the normal set. InvalidData and Error share the
 * error icon, and DoNotEnter and DoNotSend share the do-not-send icon. A status missing from both
 * switches falls through and returns 0.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using Pohoda.Core.Eet;

namespace Pohoda.Droid.Converters
{
    public class DocumentEetStatusIconValueConverter : MvxValueConverter<DocumentEetStatusEnum, int>
    {
        protected override int Convert(DocumentEetStatusEnum value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter is cast with as, so a parameter that is not a string, or a different
            // string, takes the normal-size branch.
            if ((parameter as string) == "small")
            {
                switch (value)
                {
                    case DocumentEetStatusEnum.InvalidData: return Resource.Drawable.eet_document_status_error_small;
                    case DocumentEetStatusEnum.Waiting: return Resource.Drawable.eet_document_status_waiting_small;
                    case DocumentEetStatusEnum.Success: return Resource.Drawable.eet_document_status_success_small;
                    case DocumentEetStatusEnum.SuccessWithWarning: return Resource.Drawable.eet_document_status_warning_small;
                    case DocumentEetStatusEnum.Error: return Resource.Drawable.eet_document_status_error_small;
                    case DocumentEetStatusEnum.SimplifiedMode: return Resource.Drawable.eet_document_status_simple_small;
                    case DocumentEetStatusEnum.DoNotEnter: return Resource.Drawable.eet_document_status_do_not_send_small;
                    case DocumentEetStatusEnum.DoNotSend: return Resource.Drawable.eet_document_status_do_not_send_small;
                }
            }
            else
            {
                switch (value)
                {
                    case DocumentEetStatusEnum.InvalidData: return Resource.Drawable.eet_document_status_error;
                    case DocumentEetStatusEnum.Waiting: return Resource.Drawable.eet_document_status_waiting;
                    case DocumentEetStatusEnum.Success: return Resource.Drawable.eet_document_status_success;
                    case DocumentEetStatusEnum.SuccessWithWarning: return Resource.Drawable.eet_document_status_warning;
                    case DocumentEetStatusEnum.Error: return Resource.Drawable.eet_document_status_error;
                    case DocumentEetStatusEnum.SimplifiedMode: return Resource.Drawable.eet_document_status_simple;
                    case DocumentEetStatusEnum.DoNotEnter: return Resource.Drawable.eet_document_status_do_not_send;
                    case DocumentEetStatusEnum.DoNotSend: return Resource.Drawable.eet_document_status_do_not_send;
                }
            }

            // Reached only for a status missing from the switch in the chosen branch; it returns
            // the int default, 0.
            return default;
        }
    }
}
