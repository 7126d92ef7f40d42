/*
 * Checks the company database schema against the entity mappings and against the migration runner,
 * using the database provider that the shared started program registers. One test reflects over
 * the App assembly to find each entity that a RecordRepositoryBase<> subclass serves, skips the
 * older-version models, and compares each mapped column with the columns the table really has.
 * Another creates a fresh company database, drops the four deduction columns and rewinds its
 * recorded version, then initializes again and expects the pending migration to restore them. The
 * third starts eight operations on an uninitialized provider at once and checks that they all ran
 * on one connection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Enterprise.Tests.Core;
using MvvmCross;
using Pohoda.Core;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.Providers;
using Pohoda.Core.Repository;
using Pohoda.Droid.Providers;
using Velsara.Common.Migration;
using Xunit;

namespace Enterprise.Tests.Core.Foundation
{
    /// <summary>
    /// Joining the collection gives these tests the shared started program and runs them one after
    /// another with the other tests that use it.
    /// </summary>
    [Collection(StartedProgramCollection.Name)]
    public class PersistenceSchemaTests
    {
        /// <summary>
        /// The older version's invoice and cash transaction models, whose services and screens are left out
        /// (README): their series tables were renamed in 2022 and their EET columns dropped in 2023.
        /// </summary>
        private static readonly Type[] OlderVersionEntities =
        {
            typeof(Invoice), typeof(InvoiceItem), typeof(InvoiceNumericalSerie), typeof(CashTransactionNumericalSerie),
        };

        /// <summary>
        /// Taking the fixture makes xUnit create the started program, with its company opened,
        /// before any test here runs.
        /// </summary>
        public PersistenceSchemaTests(StartedProgram program)
        {
        }

        [Fact]
        public void TheMigratedNewDatabaseHoldsEveryColumnTheRepositoriesMap()
        {
            var connection = Mvx.IoCProvider.Resolve<IDatabaseProvider>().Connection;
            // Each concrete, closed type in App's assembly is mapped to the entity of the
            // repository base it derives from. Types without such a base give null and are
            // dropped, and Distinct keeps one entry when several repositories serve one entity.
            var entityTypes = typeof(App).Assembly.GetTypes()
                .Where(t => !t.IsAbstract && !t.ContainsGenericParameters)
                .Select(RepositoryEntityType)
                .Where(t => t != null && !OlderVersionEntities.Contains(t))
                .Distinct();

            var missing = new List<string>();
            foreach (var entityType in entityTypes)
            {
                var mapping = connection.GetMapping(entityType);
                // The comparison ignores case, so a column whose name differs from the mapping
                // only in case still counts as present.
                var columns = connection.GetTableInfo(mapping.TableName).Select(c => c.Name).ToHashSet(StringComparer.OrdinalIgnoreCase);
                // Each missing column is recorded as Table.Column, so the failure message lists
                // all of them at once, e.g. "ReceivedInvoice.TaxAdvanceInvoiceDeductionPrice".
                missing.AddRange(mapping.Columns.Where(c => !columns.Contains(c.Name)).Select(c => mapping.TableName + "." + c.Name));
            }

            Assert.True(missing.Count == 0, string.Join(", ", missing));
        }

        [Fact]
        public async Task ADatabaseOneVersionBehindGetsThePendingMigrationWhenTheCompanyIsOpened()
        {
            var provider = new AndroidDatabaseProvider();
            Guid userGuid = StartedProgram.UserGuid, companyGuid = Guid.NewGuid();
            // The first Initialize creates the new company's database and migrates it to the
            // latest schema.
            await provider.Initialize(userGuid, companyGuid);
            foreach (var column in DeductionColumns)
                provider.Connection.Execute($"ALTER TABLE ReceivedInvoice DROP COLUMN {column}");
            // Rewinding every change-log row to this earlier version makes the deduction migration
            // pending again.
            provider.Connection.Execute("UPDATE SchemaChangeLog SET Version = 2023081100");

            // The second Initialize has to find the pending migration and run it, which adds the
            // dropped columns back.
            await provider.Initialize(userGuid, companyGuid);

            var connection = provider.Connection;
            var columns = connection.GetTableInfo("ReceivedInvoice").Select(c => c.Name).ToList();
            var lastMigration = connection.Table<SchemaChangeLog>().OrderByDescending(l => l.ExecutionOrder).First();
            var path = provider.CurrentDbPath;
            // The results are read before the provider is cleared and its file deleted, so the
            // assertions below no longer need the connection.
            provider.Clear();
            File.Delete(path);

            Assert.All(DeductionColumns, column => Assert.Contains(column, columns));
            Assert.Equal((2023081600, "AddDeductionColumnsToReceivedInvoiceTable_2023081600", MigrationExecutionStatus.Success),
                (lastMigration.Version, lastMigration.MigrationId, lastMigration.ExecutionStatus));
        }

        [Fact]
        public async Task OperationsStartedTogetherBeforeTheConnectionIsOpenedAllRunOnTheOneConnectionOpenedForThem()
        {
            var provider = new AndroidDatabaseProvider(); // not initialized: its first use opens the open company's database
            var used = new System.Collections.Concurrent.ConcurrentBag<SQLite.SQLiteConnectionWithLock>();
            // All eight operations are started before any of them is awaited, so they race for the
            // first use of the provider; each one records the connection it ran on.
            var operations = Enumerable.Range(0, 8).Select(_ => provider.ExecuteAsync(() =>
            {
                used.Add(provider.Connection);
                return provider.Connection.ExecuteScalar<int>("SELECT count(*) FROM SchemaChangeLog");
            }, CancellationToken.None)).ToArray();
            try
            {
                await Task.WhenAll(operations);
                // One distinct connection shows that the concurrent first uses shared the
                // connection that was opened, rather than each opening its own.
                Assert.Single(used.Distinct());
            }
            finally
            {
                provider.Clear();
            }
        }

        private static readonly string[] DeductionColumns =
        {
            "TaxAdvanceInvoiceDeductionPrice", "TaxAdvanceInvoiceDeductionPriceInForeignCurrency",
            "NonTaxAdvanceInvoiceDeductionPrice", "NonTaxAdvanceInvoiceDeductionPriceInForeignCurrency",
        };

        /// <summary>
        /// Walks up the base-type chain and returns T from the first RecordRepositoryBase&lt;T&gt;
        /// it finds, e.g. a repository deriving from RecordRepositoryBase&lt;IssuedInvoice&gt;
        /// gives IssuedInvoice; any other type gives null.
        /// </summary>
        private static Type RepositoryEntityType(Type type)
        {
            for (var baseType = type.BaseType; baseType != null; baseType = baseType.BaseType)
            {
                if (baseType.IsGenericType && baseType.GetGenericTypeDefinition() == typeof(RecordRepositoryBase<>))
                    return baseType.GetGenericArguments()[0];
            }

            return null;
        }
    }
}
