/*
 * Gives the invoice its detail tab as a Java-registered fragment. All of its behaviour comes from
 * the accountable-document detail base, closed over the invoice data, view model, numerical series
 * and factory types.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents;
using Pohoda.Core.ViewModels.Documents.Invoice;
using Pohoda.Droid.Helpers;
using Pohoda.Droid.Widgets;

namespace Pohoda.Droid.Views.Fragments.Documents.Invoice
{
    /// <summary>
    /// The Register attribute fixes the Java class name. Android can then create the fragment by
    /// that name, for example when it restores fragments.
    /// </summary>
    [Register("pohoda.droid.views.fragments.documents.invoice.InvoiceDetailChildFragment")]
    public class InvoiceDetailChildFragment : AccountableDocumentDetailChildFragmentBase<
        Core.DataModels.Documents.Invoice, InvoiceItem, InvoiceDetailChildViewModel, InvoiceViewModel,
        InvoiceNumericalSerie, InvoiceFactory, InvoiceItemViewModel>
    {
    }
}
