/*
 * Provides the invoice header tab and adds a due-date check to the base error check. An error the
 * base finds wins and stops the check. Otherwise a non-blank DateDue entry in the parent view
 * model's error map makes the tab report an error and shows an alert.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using Pohoda.Core;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.Extensions;
using Pohoda.Core.Helpers;
using Pohoda.Core.Services;
using Pohoda.Core.ViewModels.Documents;
using Pohoda.Core.ViewModels.Documents.Invoice;
using Velsara.Common.Extensions;

namespace Pohoda.Droid.Views.Fragments.Documents.Invoice
{
    [Register("pohoda.droid.views.fragments.documents.invoice.InvoiceHeaderChildFragment")]
    public class InvoiceHeaderChildFragment : AccountableDocumentHeaderChildFragment<
        Core.DataModels.Documents.Invoice, InvoiceItem, InvoiceHeaderChildViewModel, InvoiceViewModel,
        InvoiceNumericalSerie, InvoiceFactory, InvoiceItemViewModel>
    {
        public override bool CheckError()
        {
            if (base.CheckError())
            {
                return true;
            }

            // The check passes when the parent's Errors map has no DateDue key, or when its value
            // is null or whitespace. For example, an entry of "" returns false, and any non-blank
            // message goes on to the alert.
            if (!ViewModel.Parent.Errors.TryGetValue(nameof(Core.DataModels.Documents.Invoice.DateDue), out var x) ||
                x.IsNullOrWhiteSpace())
            {
                return false;
            }

            // The alert task is not awaited. CheckError is synchronous, so it returns true right
            // away while the alert is still on screen.
            MvvmCross.Mvx.IoCProvider.Resolve<IUserInteractionService>()
                .ShowAlertAsync(SharedStrings.DueDateCannotBeNewerThanDate);

            return true;
        }
    }
}
