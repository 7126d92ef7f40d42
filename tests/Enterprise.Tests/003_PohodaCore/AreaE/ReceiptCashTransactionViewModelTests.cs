using System;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Navigation;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.EntityService;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.ViewModels.Documents.CashTransactions.ReceiptCashTransaction;
using Pohoda.Core.ViewModels.Messaging;
using Velsara.Common.Constants.Enums;
using Xunit;

namespace Enterprise.Tests.Core.AreaE
{
    [Collection(CoreProgramCollection.Name)]
    public class ReceiptCashTransactionViewModelTests
    {
        [Fact]
        public async Task AReceiptIsSavedInTheDefaultCashDesk_UnderItsSeries_RoundedToWholeCrowns()
        {
            var series = await Mvx.IoCProvider.Resolve<INumericalSerieService<ReceiptCashTransactionNumericalSerie>>()
                .FindNumericalSerieAsync(DocumentTypeEnum.ReceiptCashTransaction, DateTime.Today, CoreProgram.CashRegisterGuid);
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<ReceiptCashTransactionViewModel, NavigationParentItemDetail>(new NavigationParentItemDetail());
            var receipt = await CoreProgram.Screen.Top<ReceiptCashTransactionViewModel>();
            receipt.Data.Text = "Deposit received";
            receipt.NewItemCommand.Execute(null);
            var item = await CoreProgram.Screen.Top<ReceiptCashTransactionItemViewModel>();
            item.Data.Text = "Deposit";
            item.Data.Quantity = 1m;
            item.UnitPrice = 99.9m;
            await CoreProgram.Tap(item.MainFabCommand);

            await CoreProgram.Tap(receipt.MainFabCommand);

            var saved = await Mvx.IoCProvider.Resolve<ReceiptCashTransactionService>().GetDocumentWithItemsAsync(receipt.Data.Guid, default);
            Assert.Equal((CoreProgram.CashRegisterGuid, series.GetNextDocumentNumber()), (saved.CashRegisterGuid, saved.DocumentNumber));
            Assert.Equal(121m, saved.TotalPriceWithVAT);
        }
    }
}
