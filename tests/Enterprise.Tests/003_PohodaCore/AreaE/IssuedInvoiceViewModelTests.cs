using System;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Navigation;
using Pohoda.Core;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.EntityService;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.ViewModels.Documents.IssuedInvoice;
using Pohoda.Core.ViewModels.Messaging;
using Velsara.Common.Constants.Enums;
using Xunit;

namespace Enterprise.Tests.Core.AreaE
{
    [Collection(CoreProgramCollection.Name)]
    public class IssuedInvoiceViewModelTests
    {
        [Fact]
        public async Task ANewInvoiceWithTwoItemsIsSavedUnderTheNextNumberOfItsSeries_WithItsTotals()
        {
            var series = Mvx.IoCProvider.Resolve<INumericalSerieService<IssuedInvoiceNumericalSerie>>();
            var number = (await series.FindNumericalSerieAsync(DocumentTypeEnum.IssuedInvoice, DateTime.Today, null)).GetNextDocumentNumber();
            var invoice = await OpenNewInvoice();
            Assert.Equal(number, invoice.Data.DocumentNumber);

            invoice.Data.Text = "Invoice for consulting";
            await AddItem(invoice, "Consulting", 2m, 100m);
            await AddItem(invoice, "Travel", 1m, 50m);
            await CoreProgram.Tap(invoice.MainFabCommand);

            var saved = await Mvx.IoCProvider.Resolve<IssuedInvoiceService>().GetDocumentWithItemsAsync(invoice.Data.Guid, default);
            Assert.Equal(number, saved.DocumentNumber);
            Assert.Equal(new[] { "Consulting", "Travel" }, saved.Items.OrderBy(i => i.Order).Select(i => i.Text));
            Assert.Equal((250m, 52.5m, 302.5m), (saved.PriceHigh, saved.PriceHighVAT, saved.TotalPriceWithVAT));
            Assert.NotEqual(number, (await series.FindNumericalSerieAsync(DocumentTypeEnum.IssuedInvoice, DateTime.Today, null)).GetNextDocumentNumber());
        }

        [Fact]
        public async Task AnInvoiceWithoutItsHeaderTextIsRefused_WithTheRequiredFieldMessage()
        {
            var invoice = await OpenNewInvoice();
            await AddItem(invoice, "Consulting", 1m, 100m);
            invoice.Data.Text = "";

            await CoreProgram.Tap(invoice.MainFabCommand);

            Assert.Equal(string.Format(SharedStrings.FieldRequiredValidation, SharedStrings.DocHeaderText), invoice.Errors[nameof(invoice.Data.Text)]);
            Assert.True(invoice.IsInEditMode);
            Assert.False(await Mvx.IoCProvider.Resolve<IssuedInvoiceService>().ExistsAsync(invoice.Data.Guid));
        }

        [Fact]
        public async Task ASavedInvoiceCopiedFromItsMenu_IsSavedUnderTheNextNumber_WithItsItemsAndTotal()
        {
            var invoice = await OpenNewInvoice();
            invoice.Data.Text = "Invoice for consulting";
            await AddItem(invoice, "Consulting", 3m, 100m);
            await CoreProgram.Tap(invoice.MainFabCommand);

            var menu = await invoice.ActionMenuProvider.GetEntityActionMenuHolder(invoice.Data);
            await menu.Actions.Single(action => action.Name == SharedStrings.ListItemActionCopy).Action();
            for (var wait = 0; CoreProgram.Screen.Shown.Last() == invoice && wait < 500; wait++)
                await Task.Delay(20); // the user opens the copy from the finished message
            var copy = await CoreProgram.Screen.Top<IssuedInvoiceViewModel>();

            Assert.NotEqual(invoice.Data.Guid, copy.Data.Guid);
            Assert.NotEqual(invoice.Data.DocumentNumber, copy.Data.DocumentNumber);
            Assert.Equal("Consulting", Assert.Single(copy.Data.Items).Text);
            Assert.Equal(invoice.Data.TotalPriceWithVAT, copy.Data.TotalPriceWithVAT);
            Assert.True(await Mvx.IoCProvider.Resolve<IssuedInvoiceService>().ExistsAsync(copy.Data.Guid));
        }

        [Fact]
        public async Task ADateThatNoSeriesServes_TheSeriesDownloadDeclined_KeepsTheDateAndClosesTheNewInvoice()
        {
            var invoice = await OpenNewInvoice();
            var date = invoice.Data.Date;

            CoreProgram.User.Answer = false; // the server does not answer: no retry
            try { await invoice.HeaderViewModel.SetDateAsync(date.AddYears(3)); }
            finally { CoreProgram.User.Answer = true; }

            Assert.Equal(date, invoice.Data.Date);
            Assert.DoesNotContain(invoice, CoreProgram.Screen.Shown);
            Assert.False(await Mvx.IoCProvider.Resolve<IssuedInvoiceService>().ExistsAsync(invoice.Data.Guid));
        }

        internal static async Task<IssuedInvoiceViewModel> OpenNewInvoice()
        {
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<IssuedInvoiceViewModel, NavigationParentItemDetail>(new NavigationParentItemDetail());
            return await CoreProgram.Screen.Top<IssuedInvoiceViewModel>();
        }

        /// <summary>The item screen opened from the invoice, filled and confirmed.</summary>
        internal static async Task AddItem(IssuedInvoiceViewModel invoice, string text, decimal quantity, decimal unitPrice)
        {
            invoice.NewItemCommand.Execute(null);
            var item = await CoreProgram.Screen.Top<IssuedInvoiceItemViewModel>();
            item.Data.Text = text;
            item.Data.Quantity = quantity;
            item.UnitPrice = unitPrice;
            await CoreProgram.Tap(item.MainFabCommand);
        }
    }
}
