/*
 * Note child tab for a sale voucher, binding the generic note fragment to the voucher entity and
 * its view models.
 */
namespace Pohoda.Droid.Views.Fragments.Documents.SaleVoucher;

using Pohoda.Core.ViewModels.Documents.SaleVoucher;
using Android.Runtime;

[Register("pohoda.droid.views.fragments.documents.salevoucher.SaleVoucherNoteChildFragment")]
public class SaleVoucherNoteChildFragment : NoteChildFragment<Core.DataModels.Documents.SaleVoucher, SaleVoucherNoteChildViewModel, SaleVoucherViewModel, Core.ViewModels.Messaging.NavigationParentItemDetail>
{
}
