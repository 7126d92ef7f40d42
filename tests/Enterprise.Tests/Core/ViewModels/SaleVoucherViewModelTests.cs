/*
 * Creates a sale voucher through its screens with 3 × 40 of one item and saves it. It then checks
 * the stored voucher for the series' next number, for a total rounded to whole crowns, and for a
 * single payment covering that whole total. The number is read from the series before the save,
 * because saving consumes it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Navigation;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.EntityService;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.ViewModels.Documents.SaleVoucher;
using Pohoda.Core.ViewModels.Messaging;
using Velsara.Common.Constants.Enums;
using Xunit;

namespace Enterprise.Tests.Core.ViewModels
{
    [Collection(StartedProgramCollection.Name)]
    public class SaleVoucherViewModelTests : IDisposable
    {
        private readonly StartedProgram program;

        public SaleVoucherViewModelTests(StartedProgram program)
        {
            this.program = program;
        }

        /// <summary>The screens the test opened are closed: the next test starts on the main screen.</summary>
        public void Dispose() => program.OpenCompany();

        [Fact]
        public async Task ASalePaidInCashIsSavedRoundedToWholeCrowns_WithItsPaymentForTheWholeTotal()
        {
            var number = (await Mvx.IoCProvider.Resolve<INumericalSerieService<SaleVoucherNumericalSerie>>()
                .FindNumericalSerieAsync(DocumentTypeEnum.SaleVoucher, DateTime.Today, null)).GetNextDocumentNumber();
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<SaleVoucherViewModel, NavigationParentItemDetail>(new NavigationParentItemDetail());
            var voucher = StartedProgram.Shown<SaleVoucherViewModel>();
            voucher.Data.Text = "Sale";
            voucher.NewItemCommand.Execute(null);
            var item = StartedProgram.Shown<SaleVoucherItemViewModel>();
            item.Data.Text = "Coffee";
            item.Data.Quantity = 3m;
            item.UnitPrice = 40m;
            await StartedProgram.Tap(item.MainFabCommand);

            await StartedProgram.Tap(voucher.MainFabCommand);

            var saved = await Mvx.IoCProvider.Resolve<SaleVoucherService>().GetDocumentWithItemsAsync(voucher.Data.Guid, default);
            Assert.Equal(number, saved.DocumentNumber);
            // 3 × 40 = 120; at the 21 % rate seen in the invoice test that is 145.2, rounded to
            // 145.
            Assert.Equal(145m, saved.TotalPriceWithVAT);
            // Assert.Single fails unless the save created exactly one payment.
            var payment = Assert.Single(saved.SaleVoucherPayments);
            // The payment must be of the cash type and received for the rounded total, not for
            // 145.2.
            Assert.Equal((StartedProgram.CashGuid, 145m), (payment.PaymentTypeGuid, payment.ReceivedAmount));
        }
    }
}
