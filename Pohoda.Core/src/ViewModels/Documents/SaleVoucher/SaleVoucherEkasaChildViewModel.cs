/*
 * Exposes the parent sale voucher's eKasa print record as read-only bindable properties: printed
 * state, error message, print date, printing user, document UUID and business verification code.
 * Each is read straight from Parent.Data and yields null or false when Data is missing. Replacing
 * the parent's data object or its Data property re-raises these properties, while field-level data
 * changes are ignored.
 */
using System;
using Pohoda.Core.Extensions;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;

namespace Pohoda.Core.ViewModels.Documents.SaleVoucher
{
    public class SaleVoucherEkasaChildViewModel : ChildViewModelBase<SaleVoucherViewModel>
    {
        #region Properties

        public bool IsEkasaPrinted => Parent.Data != null && Parent.Data.Ekasa.IsPrintedOrPrintedWithError();
        public string ErrorMessage => Parent.Data?.Ekasa?.ErrorMessage;
        public DateTimeOffset? PrintedDate => Parent.Data?.Ekasa?.PrintedDate;
        public string PrintedByUserFullName => Parent.Data?.Ekasa?.PrintedByUserFullName;
        public string DocumentUuid => Parent.Data?.Ekasa?.DocumentUuid;

        public string BusinessVerificationCode => Parent.Data?.Ekasa?.BusinessVerificationCode;

        #endregion Properties

        #region handle messages

        public override void HandleParentChange(ParentDataObjectChanged message)
        {
            // A new parent data object refreshes every property at once.
            Refresh();
        }

        public override void HandleDataChange(ParentDataChanged message)
        {
        }

        #endregion

        #region Notify changes from parentViewModel

        public override void OnParentViewModelPropertyChanged(System.ComponentModel.PropertyChangedEventArgs args)
        {
            base.OnParentViewModelPropertyChanged(args);

            // Only a replaced Data reference matters here, since each property derives from it.
            if (args.PropertyName.Equals(nameof(SaleVoucherViewModel.Data)))
            {
                RaisePropertyChanged(nameof(IsEkasaPrinted));
                RaisePropertyChanged(nameof(ErrorMessage));
                RaisePropertyChanged(nameof(PrintedDate));
                RaisePropertyChanged(nameof(PrintedByUserFullName));
                RaisePropertyChanged(nameof(DocumentUuid));
                RaisePropertyChanged(nameof(BusinessVerificationCode));
            }
        }

        #endregion


        /// <summary>
        /// Raises change notifications for all properties; HandleParentChange calls it when the
        /// parent data object is swapped.
        /// </summary>
        public void Refresh()
        {
            RaiseAllPropertiesChanged();
        }
    }
}
