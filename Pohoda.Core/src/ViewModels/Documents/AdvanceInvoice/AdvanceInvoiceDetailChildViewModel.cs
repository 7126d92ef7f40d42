/*
 * Detail child view model for advance invoices. It takes all of its behaviour from the generic
 * base for documents with liquidations, using the advance invoice data, item, numerical series,
 * factory and item view model types. Its only override forces the accounting field to be shown.
 */
using MvvmCross.Commands;
using MvvmCross.Navigation.EventArguments;
using Plugin.Connectivity;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Extensions;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Messenger;
using Pohoda.Core.ViewModels.Messaging;
using Velsara.Common.Constants.Enums;

namespace Pohoda.Core.ViewModels.Documents.AdvanceInvoice
{
    /// <summary>
    /// The base is closed over the same advance invoice types as the sibling header and item list
    /// child view models.
    /// </summary>
    public class AdvanceInvoiceDetailChildViewModel : DocumentWithLiquidationDetailChildViewModelBase<DataModels.Documents.AdvanceInvoice,
        AdvanceInvoiceItem, AdvanceInvoiceViewModel, AdvanceInvoiceNumericalSerie, AdvanceInvoiceFactory, AdvanceInvoiceItemViewModel>
    {
        /// <summary>
        /// Advance invoices always show the accounting field.
        /// </summary>
        public override bool ShowAccountingInPh => true;


        /// <summary>
        /// The body is empty, so all setup comes from the base class constructor.
        /// </summary>
        public AdvanceInvoiceDetailChildViewModel()
        {

        }

    }
}
