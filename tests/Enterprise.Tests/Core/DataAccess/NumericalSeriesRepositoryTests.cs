/*
 * Checks the numerical-series repositories and the sale voucher series service against a fresh
 * SQLite file for each test. The constructor creates the three tables the tests fill, resets the
 * process-wide MvvmCross container and registers in it a database provider over the test's own
 * connection; the repositories and the service are then created with no arguments. Rows are
 * inserted straight through the connection, then read, deleted or replaced through the code under
 * test. Dispose empties the container again and removes the file.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.IoC;
using Pohoda.Core.DataModels;
using SaleVoucherType = Pohoda.Core.DataModels.Enums.SaleVoucherType;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.EntityService.Services.NumericalSeries;
using Pohoda.Core.Providers;
using Pohoda.Core.Repository.Repositories.NumericalSeries;
using SQLite;
using Velsara.Common.Constants.Enums;
using Xunit;

namespace Enterprise.Tests.Core.DataAccess
{
    /// <summary>
    /// Joins the collection that runs container-filling tests one at a time, because the
    /// constructor resets and refills the single process-wide container.
    /// </summary>
    [Collection(MvxContainerCollection.Name)]
    public class NumericalSeriesRepositoryTests : IDisposable
    {
        /// <summary>
        /// A new GUID in the file name gives each test instance its own database file, so rows from
        /// one test never show up in another.
        /// </summary>
        private readonly string databasePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".db");
        private readonly SQLiteConnectionWithLock connection;

        public NumericalSeriesRepositoryTests()
        {
            connection = new SQLiteConnectionWithLock(new SQLiteConnectionString(databasePath));
            // No table is created for debit note series: the second test relies on them sharing
            // the credit note series table.
            connection.CreateTable<ReceiptCashTransactionNumericalSerie>();
            connection.CreateTable<IssuedInvoiceCreditNoteNumericalSerie>();
            connection.CreateTable<SaleVoucherNumericalSerie>();

            // Reset before Initialize drops whatever an earlier test registered, so the provider
            // below is the only database that can be resolved.
            MvxIoCContainer.Reset();
            MvxIoCContainer.Initialize();
            Mvx.IoCProvider.RegisterSingleton<IDatabaseProvider>(new FileDatabase(connection));
        }

        public void Dispose()
        {
            // The container is emptied before the connection closes, and the file is deleted last,
            // once no connection holds it open.
            MvxIoCContainer.Reset();
            connection.Dispose();
            File.Delete(databasePath);
        }

        [Fact]
        public void ASeriesServesTheDatesOfItsRange_BothEndsIncluded_ForItsOwnCashRegister()
        {
            // The two series share one year-long range and differ only by cash register, so each
            // lookup below can succeed only by matching the register too.
            Guid firstRegister = Guid.NewGuid(), secondRegister = Guid.NewGuid();
            var first = Serie<ReceiptCashTransactionNumericalSerie>(firstRegister, new DateTime(2026, 1, 1), new DateTime(2026, 12, 31));
            var second = Serie<ReceiptCashTransactionNumericalSerie>(secondRegister, new DateTime(2026, 1, 1), new DateTime(2026, 12, 31));
            connection.InsertAll(new[] { first, second });
            var repository = new ReceiptCashTransactionNumericalSerieRepository();

            // The range's last day finds the first series and its first day finds the second, so
            // both ends count; the day after the end, or a null register, finds nothing.
            Assert.Equal(first.NsDocumentGuid, repository.FindNumericalSeries(DocumentTypeEnum.ReceiptCashTransaction, new DateTime(2026, 12, 31), firstRegister)?.NsDocumentGuid);
            Assert.Equal(second.NsDocumentGuid, repository.FindNumericalSeries(DocumentTypeEnum.ReceiptCashTransaction, new DateTime(2026, 1, 1), secondRegister)?.NsDocumentGuid);
            Assert.Null(repository.FindNumericalSeries(DocumentTypeEnum.ReceiptCashTransaction, new DateTime(2027, 1, 1), firstRegister));
            Assert.Null(repository.FindNumericalSeries(DocumentTypeEnum.ReceiptCashTransaction, new DateTime(2026, 6, 1), null));

            // Deleting by the first series' GUID leaves the second one in place.
            repository.DeleteNumericalSeries(new[] { first.NsDocumentGuid });
            Assert.Null(repository.FindNumericalSeries(DocumentTypeEnum.ReceiptCashTransaction, new DateTime(2026, 6, 1), firstRegister));
            Assert.NotNull(repository.FindNumericalSeries(DocumentTypeEnum.ReceiptCashTransaction, new DateTime(2026, 6, 1), secondRegister));
        }

        [Fact]
        public void CreditAndDebitNoteSeriesShareATable_EachRepositorySeesAndReplacesOnlyItsOwn()
        {
            // Both series have the same range and no cash register; only InvoiceType tells them
            // apart in the shared table.
            var creditNoteSerie = Serie<IssuedInvoiceCreditNoteNumericalSerie>(null, new DateTime(2026, 1, 1), new DateTime(2026, 12, 31));
            creditNoteSerie.InvoiceType = InvoiceTypeEnum.IssuedInvoiceCreditNote;
            var debitNoteSerie = Serie<IssuedInvoiceDebitNoteNumericalSerie>(null, new DateTime(2026, 1, 1), new DateTime(2026, 12, 31));
            debitNoteSerie.InvoiceType = InvoiceTypeEnum.IssuedInvoiceDebitNote;
            connection.Insert(creditNoteSerie);
            connection.Insert(debitNoteSerie);
            var creditNoteRepository = new IssuedInvoiceCreditNoteNumericalSerieRepository();
            var debitNoteRepository = new IssuedInvoiceDebitNoteNumericalSerieRepository();

            // Both rows match the date, yet the credit note list holds exactly one entry, its own.
            Assert.Equal(creditNoteSerie.NsDocumentGuid, Assert.Single(creditNoteRepository.GetNumericalSeriesList(DocumentTypeEnum.IssuedInvoiceCreditNote, new DateTime(2026, 3, 1), null)).NsDocumentGuid);
            Assert.Equal(debitNoteSerie.NsDocumentGuid, debitNoteRepository.FindNumericalSeries(DocumentTypeEnum.IssuedInvoiceDebitNote, new DateTime(2026, 3, 1), null)?.NsDocumentGuid);

            // Deleting all entities through the credit note repository removes only the credit
            // note row; the debit note row is still found afterwards.
            creditNoteRepository.DeleteAllEntities();

            Assert.Null(creditNoteRepository.FindNumericalSeries(DocumentTypeEnum.IssuedInvoiceCreditNote, new DateTime(2026, 3, 1), null));
            Assert.NotNull(debitNoteRepository.FindNumericalSeries(DocumentTypeEnum.IssuedInvoiceDebitNote, new DateTime(2026, 3, 1), null));
        }

        [Fact]
        public void ReplacingTheSaleVoucherSeriesKeepsTheDepositSeriesThatShareTheirTable()
        {
            // Deposit and sale voucher series share one table and are told apart by
            // SaleVoucherType.
            var depositSerie = Serie<SaleVoucherNumericalSerie>(null, new DateTime(2026, 1, 1), new DateTime(2026, 12, 31));
            depositSerie.SaleVoucherType = SaleVoucherType.Deposit;
            var oldSaleVoucherSerie = Serie<SaleVoucherNumericalSerie>(null, new DateTime(2026, 1, 1), new DateTime(2026, 12, 31));
            oldSaleVoucherSerie.SaleVoucherType = SaleVoucherType.SaleVoucher;
            connection.InsertAll(new[] { depositSerie, oldSaleVoucherSerie });
            var newSaleVoucherSerie = Serie<SaleVoucherNumericalSerie>(null, new DateTime(2026, 1, 1), new DateTime(2026, 12, 31));
            var repository = new SaleVoucherNumericalSerieRepository();
            // Registered as a singleton, so the container hands out this very instance.
            Mvx.IoCProvider.RegisterSingleton(repository);

            // Wait blocks until the replacement has finished, so the assertions read the final
            // rows.
            new SaleVoucherNumericalSeriesService().DeleteAllNumericalSeriesAndInsertNewOnesAsync(new[] { newSaleVoucherSerie }, DocumentTypeEnum.SaleVoucher).Wait();

            // After the replacement, the sale voucher list holds only the new series, and the
            // deposit series is still found under SaleVoucherDeposit.
            Assert.Equal(newSaleVoucherSerie.NsDocumentGuid, Assert.Single(repository.GetNumericalSeriesList(DocumentTypeEnum.SaleVoucher, new DateTime(2026, 3, 1), null)).NsDocumentGuid);
            Assert.Equal(depositSerie.NsDocumentGuid, repository.FindNumericalSeries(DocumentTypeEnum.SaleVoucherDeposit, new DateTime(2026, 3, 1), null)?.NsDocumentGuid);
        }

        /// <summary>
        /// Builds an unsaved series with a fresh GUID, the given register and range, and a fixed
        /// prefix and number length.
        /// </summary>
        private static T Serie<T>(Guid? cashRegisterGuid, DateTime validFrom, DateTime validTo) where T : NumericalSeriesBase, new()
        {
            return new T
            {
                NsDocumentGuid = Guid.NewGuid(),
                CashRegisterGuid = cashRegisterGuid,
                ValidFrom = validFrom,
                ValidTo = validTo,
                PrefixNumber = "P",
                DocumentNumberOrderLength = 4
            };
        }

        /// <summary>
        /// A minimal provider around the test's connection: Initialize completes at once and Clear
        /// does nothing, so the connection stays the one the constructor opened.
        /// </summary>
        private class FileDatabase : IDatabaseProvider
        {
            public FileDatabase(SQLiteConnectionWithLock connection)
            {
                Connection = connection;
            }

            public SQLiteConnectionWithLock Connection { get; }

            public string CurrentDbPath => Connection.DatabasePath;

            public Task Initialize(Guid userIdParam, Guid companyIdParam) => Task.CompletedTask;

            public void Clear()
            {
            }
        }
    }
}
