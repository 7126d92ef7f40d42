/*
 * Locks both note fields of a sale voucher unless the base rules allow editing and the parent
 * voucher is in edit mode, not printed on the Ekasa printer and not refunded. Changes of the
 * parent's printed or edit-mode state re-raise both flags so bound views read them again.
 */
using System.ComponentModel;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.ViewModels.Documents.SaleVoucher;
using Velsara.Common.Extensions;

namespace Pohoda.Core.ViewModels.Documents.SaleVoucher
{
    public class SaleVoucherNoteChildViewModel : DocumentNoteChildViewModelBase<DataModels.Documents.SaleVoucher, SaleVoucherItem, SaleVoucherViewModel>
    {
        public override bool IsNoteEditable => base.IsNoteEditable && !Parent.IsPrintedOnEkasaPrinter && Parent.IsInEditMode && !Parent.IsSaleVoucherRefunded;

        public override bool IsInternalNoteEditable => base.IsInternalNoteEditable && !Parent.IsPrintedOnEkasaPrinter && Parent.IsInEditMode && !Parent.IsSaleVoucherRefunded;

        public override void OnParentViewModelPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnParentViewModelPropertyChanged(args);

            if (args.PropertyName.In(nameof(Parent.IsPrintedOnEkasaPrinter), nameof(Parent.IsInEditMode)))
            {
                RaisePropertyChanged(nameof(IsNoteEditable));
                RaisePropertyChanged(nameof(IsInternalNoteEditable));
            }
        }
    }
}
