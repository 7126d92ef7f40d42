/*
 * Creates a receipt cash transaction through its screens, with one item of quantity 1 at 99.9, and
 * saves it. It then reads the stored document back to check three things: the cash register, the
 * document number taken from that register's series, and the total rounded to whole crowns. The
 * series is looked up before the save, because saving uses up its next number.
 */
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

namespace Enterprise.Tests.Core.ViewModels
{
    [Collection(StartedProgramCollection.Name)]
    public class ReceiptCashTransactionViewModelTests : IDisposable
    {
        private readonly StartedProgram program;

        public ReceiptCashTransactionViewModelTests(StartedProgram program)
        {
            this.program = program;
        }

        /// <summary>The screens the test opened are closed: the next test starts on the main screen.</summary>
        public void Dispose() => program.OpenCompany();

        [Fact]
        public async Task AReceiptIsSavedInTheDefaultCashDesk_UnderItsSeries_RoundedToWholeCrowns()
        {
            // Passing StartedProgram.CashRegisterGuid asks for the series of that register rather
            // than the general one.
            var series = await Mvx.IoCProvider.Resolve<INumericalSerieService<ReceiptCashTransactionNumericalSerie>>()
                .FindNumericalSerieAsync(DocumentTypeEnum.ReceiptCashTransaction, DateTime.Today, StartedProgram.CashRegisterGuid);
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<ReceiptCashTransactionViewModel, NavigationParentItemDetail>(new NavigationParentItemDetail());
            var receipt = StartedProgram.Shown<ReceiptCashTransactionViewModel>();
            receipt.Data.Text = "Deposit received";
            receipt.NewItemCommand.Execute(null);
            var item = StartedProgram.Shown<ReceiptCashTransactionItemViewModel>();
            item.Data.Text = "Deposit";
            item.Data.Quantity = 1m;
            item.UnitPrice = 99.9m;
            await StartedProgram.Tap(item.MainFabCommand);

            await StartedProgram.Tap(receipt.MainFabCommand);

            var saved = await Mvx.IoCProvider.Resolve<ReceiptCashTransactionService>().GetDocumentWithItemsAsync(receipt.Data.Guid, default);
            // Comparing tuples checks the register and the number in one assert.
            Assert.Equal((StartedProgram.CashRegisterGuid, series.GetNextDocumentNumber()), (saved.CashRegisterGuid, saved.DocumentNumber));
            // At the 21 % rate seen in the invoice test, 99.9 gives 120.879, which rounds to the
            // asserted whole 121.
            Assert.Equal(121m, saved.TotalPriceWithVAT);
        }
    }
}
