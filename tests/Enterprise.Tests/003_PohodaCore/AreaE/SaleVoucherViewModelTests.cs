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

namespace Enterprise.Tests.Core.AreaE
{
    [Collection(CoreProgramCollection.Name)]
    public class SaleVoucherViewModelTests
    {
        [Fact]
        public async Task ASalePaidInCashIsSavedRoundedToWholeCrowns_WithItsPaymentForTheWholeTotal()
        {
            var number = (await Mvx.IoCProvider.Resolve<INumericalSerieService<SaleVoucherNumericalSerie>>()
                .FindNumericalSerieAsync(DocumentTypeEnum.SaleVoucher, DateTime.Today, null)).GetNextDocumentNumber();
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<SaleVoucherViewModel, NavigationParentItemDetail>(new NavigationParentItemDetail());
            var voucher = await CoreProgram.Screen.Top<SaleVoucherViewModel>();
            voucher.Data.Text = "Sale";
            voucher.NewItemCommand.Execute(null);
            var item = await CoreProgram.Screen.Top<SaleVoucherItemViewModel>();
            item.Data.Text = "Coffee";
            item.Data.Quantity = 3m;
            item.UnitPrice = 40m;
            await CoreProgram.Tap(item.MainFabCommand);

            await CoreProgram.Tap(voucher.MainFabCommand);

            var saved = await Mvx.IoCProvider.Resolve<SaleVoucherService>().GetDocumentWithItemsAsync(voucher.Data.Guid, default);
            Assert.Equal(number, saved.DocumentNumber);
            Assert.Equal(145m, saved.TotalPriceWithVAT);
            var payment = Assert.Single(saved.SaleVoucherPayments);
            Assert.Equal((CoreProgram.CashGuid, 145m), (payment.PaymentTypeGuid, payment.ReceivedAmount));
        }
    }
}
