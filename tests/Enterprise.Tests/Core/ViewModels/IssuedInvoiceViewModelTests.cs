/*
 * Exercises the issued invoice screen in the started program. It covers saving with items under
 * the series' next number, refusal when the header text is empty, copying a saved invoice from its
 * action menu, and declining a series download for a date that no series serves. Each test
 * navigates to a new invoice, fills Data, taps MainFabCommand and then checks the result through
 * IssuedInvoiceService or the number series. OpenNewInvoice and AddItem are internal static so
 * other test classes can reuse them. Dispose returns to the main screen.
 */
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

namespace Enterprise.Tests.Core.ViewModels
{
    [Collection(StartedProgramCollection.Name)]
    public class IssuedInvoiceViewModelTests : IDisposable
    {
        private readonly StartedProgram program;

        public IssuedInvoiceViewModelTests(StartedProgram program)
        {
            this.program = program;
        }

        /// <summary>The screens the test opened are closed: the next test starts on the main screen.</summary>
        public void Dispose() => program.OpenCompany();

        [Fact]
        public async Task ANewInvoiceWithTwoItemsIsSavedUnderTheNextNumberOfItsSeries_WithItsTotals()
        {
            var series = Mvx.IoCProvider.Resolve<INumericalSerieService<IssuedInvoiceNumericalSerie>>();
            // The next number is read before the invoice opens; the final assert checks that
            // saving consumed it.
            var number = (await series.FindNumericalSerieAsync(DocumentTypeEnum.IssuedInvoice, DateTime.Today, null)).GetNextDocumentNumber();
            var invoice = await OpenNewInvoice();
            Assert.Equal(number, invoice.Data.DocumentNumber);

            invoice.Data.Text = "Invoice for consulting";
            await AddItem(invoice, "Consulting", 2m, 100m);
            await AddItem(invoice, "Travel", 1m, 50m);
            await StartedProgram.Tap(invoice.MainFabCommand);

            var saved = await Mvx.IoCProvider.Resolve<IssuedInvoiceService>().GetDocumentWithItemsAsync(invoice.Data.Guid, default);
            Assert.Equal(number, saved.DocumentNumber);
            // Items are sorted by Order so the check does not depend on the order the service
            // returns them in.
            Assert.Equal(new[] { "Consulting", "Travel" }, saved.Items.OrderBy(i => i.Order).Select(i => i.Text));
            // 2 × 100 + 1 × 50 = 250 without VAT; 52.5 is 21 % of 250; 250 + 52.5 = 302.5.
            Assert.Equal((250m, 52.5m, 302.5m), (saved.PriceHigh, saved.PriceHighVAT, saved.TotalPriceWithVAT));
            Assert.NotEqual(number, (await series.FindNumericalSerieAsync(DocumentTypeEnum.IssuedInvoice, DateTime.Today, null)).GetNextDocumentNumber());
        }

        [Fact]
        public async Task AnInvoiceWithoutItsHeaderTextIsRefused_WithTheRequiredFieldMessage()
        {
            var invoice = await OpenNewInvoice();
            await AddItem(invoice, "Consulting", 1m, 100m);
            // The text is emptied after the item is added, so the header text is the only rule
            // that can fail.
            invoice.Data.Text = "";

            await StartedProgram.Tap(invoice.MainFabCommand);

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
            await StartedProgram.Tap(invoice.MainFabCommand);

            // The menu is built for the saved invoice, so the copy acts on what was stored.
            var menu = await invoice.ActionMenuProvider.GetEntityActionMenuHolder(invoice.Data);
            // The copy task is started but not awaited, because it waits on a question dialog that
            // the test must answer first. Single throws unless exactly one copy action exists.
            var copying = menu.Actions.Single(action => action.Name == SharedStrings.ListItemActionCopy).Action();
            program.Phone.Answer(Android.App.DialogButtonType.Positive); // the copy's question: copy it
            program.Phone.Until(() => copying.IsCompleted, "the copy made");
            await copying;
            program.Phone.Tap(Pohoda.Droid.Resource.Id.snackbar_action); // the finished message's button opens the copy
            IssuedInvoiceViewModel copy = null;
            // The predicate also assigns copy. It requires a screen other than the original with
            // its Data loaded, because a new view model shows before it has read its data.
            program.Phone.Until(() => (copy = StartedProgram.Shown<IssuedInvoiceViewModel>()) != null && copy != invoice && copy.Data != null, "the copy shown");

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

            // As with the copy, the task is held unawaited until the dialog it raises has been
            // answered.
            var setting = invoice.HeaderViewModel.SetDateAsync(new DateTime(2036, 1, 2)) /* the server's series serve 2020–2035 */;
            program.Phone.Answer(Android.App.DialogButtonType.Negative); // no retry
            await setting;

            Assert.Equal(date, invoice.Data.Date);
            // The as cast yields null when the current activity is no MvvmCross view, which also
            // counts as the invoice being gone.
            program.Phone.Until(() => (program.Phone.Activity as MvvmCross.Views.IMvxView)?.ViewModel != invoice, "the new invoice closed");
            Assert.False(await Mvx.IoCProvider.Resolve<IssuedInvoiceService>().ExistsAsync(invoice.Data.Guid));
        }

        /// <summary>
        /// Waits up to 500 × 20 ms, about 10 seconds, for the series number; it returns the invoice
        /// even if the number never arrives.
        /// </summary>
        internal static async Task<IssuedInvoiceViewModel> OpenNewInvoice()
        {
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<IssuedInvoiceViewModel, NavigationParentItemDetail>(new NavigationParentItemDetail());
            var invoice = StartedProgram.Shown<IssuedInvoiceViewModel>();
            for (var wait = 0; invoice.Data.DocumentNumber == null && wait < 500; wait++)
                await Task.Delay(20); // the number comes from its series once the screen has read it
            return invoice;
        }

        /// <summary>The item screen opened from the invoice, filled and confirmed.</summary>
        internal static async Task AddItem(IssuedInvoiceViewModel invoice, string text, decimal quantity, decimal unitPrice)
        {
            // NewItemCommand shows the item screen. Its view model is filled, with UnitPrice set
            // on the view model rather than on Data, and tapping its MainFabCommand confirms the
            // item back into the invoice.
            invoice.NewItemCommand.Execute(null);
            var item = StartedProgram.Shown<IssuedInvoiceItemViewModel>();
            item.Data.Text = text;
            item.Data.Quantity = quantity;
            item.UnitPrice = unitPrice;
            await StartedProgram.Tap(item.MainFabCommand);
        }
    }
}
