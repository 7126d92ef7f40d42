/*
 * Adapts a shared SQLite schema-migration framework to this application's database by supplying
 * the ordered migration list, the target and earliest supported schema versions, and error
 * logging. It also extends the framework's SchemaChangeLog handling. When the log table is
 * created, indexes on Version and ExecutionOrder are added. When an existing table is verified,
 * missing indexes are re-created and two recorded version numbers are rewritten. A separate
 * override rebuilds the table when its ExecutionDate column is not declared as bigint. The raw
 * SQLiteConnectionWithLock and a DatabaseMetadataService over that same connection serve every
 * direct schema query and statement here, while the base type receives the connection through a
 * DbConnectionWrapper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Persistence.Metadata;
using Pohoda.Core.Persistence.Migration.Migrations;
using Pohoda.Core.Util;
using SQLite;
using Velsara.Common.Extensions;
using Velsara.Common.Migration;
using Velsara.Common.Util;

namespace Pohoda.Core.Persistence.Migration
{
    /// <summary>
    /// Outside this class, instances come from CreateInstance because the constructor is private.
    /// </summary>
    public class DatabaseMigrationService : DatabaseMigrationServiceBase
    {
        /// <summary>
        /// Each call builds a separate service with its own DatabaseMetadataService, but all
        /// instances made from one connection operate on the same database.
        /// </summary>
        public static DatabaseMigrationService CreateInstance(SQLiteConnectionWithLock connection)
        {
            return new DatabaseMigrationService(connection);
        }

        /// <summary>
        /// Lazily yields migration types in a fixed order; each enumeration runs the iterator again
        /// and produces the same sequence. From the sixth entry on, every type name ends in a
        /// numeric suffix, and those suffixes strictly increase down the list, ending at
        /// 2023081600.
        /// </summary>
        protected override IEnumerable<Type> MigrationTypes
        {
            get
            {
                // The first five entries carry no numeric suffix, unlike every entry after them.
                yield return typeof(InitialCreateTables);
                yield return typeof(TableSaleVoucherAddColumnEetStatus);
                yield return typeof(TableCompanyAddColumnEetRegistrationStartDate);
                yield return typeof(TableSaleVoucherAddColumnEetCertificateThumbprint);
                yield return typeof(TableCashTransactionAddEetColumns);
                // Some base names recur with different suffixes, as with CreateEetDocumentInfoView
                // here and at the next two occurrences, so each suffix keeps the type names
                // distinct.
                yield return typeof(CreateEetDocumentInfoView_2016120200);
                yield return typeof(CompanyDeviceSettingsAddColumns_2016121200);
                yield return typeof(CreateEetDocumentInfoView_2016121500);
                yield return typeof(CompanyDeviceSettingsAddColumns_2016121900);
                yield return typeof(CreateEetDocumentInfoView_2016122000);
                // This type name ends with an extra underscore after its numeric suffix; it must
                // be referenced exactly as declared.
                yield return typeof(CompanyDeviceSettingsAddCashDrawerColumn_2017012700_);
                yield return typeof(ItemTemplateAddColumnsEANPLU_2017021000);
                yield return typeof(ItemTemplateAddNormalizedColumns_2017030200);
                yield return typeof(CompanyDeviceSettingsAddColumns_2017030600);
                yield return typeof(CreateTablesForSellingPrice_2017032100);
                yield return typeof(CreateTableEntityBackup_2017042500);
                yield return typeof(CompanyDeviceSettingAddColumnTimeoutAfterPrint_2017042800);
                yield return typeof(CompanyDeviceSettingChangeColumnTimeoutAfterPrint_2017060500);
                yield return typeof(TableNumericalSerieAddModifiedDateColumn_2017071000);
                yield return typeof(CompanyAddColumnICDPH_2017082800);
                yield return typeof(BusinessPartnerAddColumnICDPH_2017090400);
                yield return typeof(DocumentAddColumnICDPH_2017090500);
                yield return typeof(CreateTablesForSuitAndComplet_2017092100);
                yield return typeof(DocumentsAddColumnCreatedDate_2017101100);
                yield return typeof(DocumentItemAddParentItemGuidAndRelationType_2017102500);
                yield return typeof(AddAvailableQuantity_2017112000);
                yield return typeof(CompanyAddColumnInvAllowPrintItemTemplateChild_2017112300);
                yield return typeof(AddReservation_2017112400);
                yield return typeof(DocumentsAddColumnsForRoundingPH_2017121100);
                yield return typeof(InvoiceAdvanceInvoiceAddEetColumns_2017121800);
                yield return typeof(AddressBookAddAdditionalInfoColumns_2018010400);
                yield return typeof(AddressBookAddContractColumn_2018011600);
                yield return typeof(AdvanceInvoiceDeductedAmountColumn_2018011700);
                yield return typeof(PaymentTypeRefactoring_2018021400);
                yield return typeof(CompanyAddColumnDefaultPaymentTypeForSaleVoucherGuid_2018030200);
                yield return typeof(ModifyUsbPrinterMacAddress_2018030600);
                yield return typeof(DocumentsAddColumnsForEetSales_2018030700);
                yield return typeof(ItemTemplateAddColumnIsSales_2018030900);
                yield return typeof(BusinessPartnerAddPaymentTypeGuidColumn_2018031500);
                yield return typeof(CompanyAddColumnIsNegativeStockQuantityAllowed_2018031600);
                yield return typeof(CompanyAddColumnIsOnlyStockedItemTemplatesDisplayed_2018032100);
                yield return typeof(CompanyAddColumnIsDocumentItemsGroupingAllowed_2018032200);
                yield return typeof(ItemTemplateAddColumnStoragePath_2018041000);
                yield return typeof(ItemTemplateAddColumnComplaintQuantity_2018041300);
                yield return typeof(UpdateIsSalesInItemTemplate_2018041600);
                yield return typeof(CreateTableEntitySynchronizationInfo_2018041700);
                yield return typeof(SyncableRecordsAddColumnSyncDate_2018041800);
                yield return typeof(DeleteDocumentItemsWithoutMasterGuid_2018061900);
                yield return typeof(ChangeAllDateTimeColumnsToIntegerType_2018062800);
                yield return typeof(SellingPriceAddColumnCodeNormalized_2018062801);
                yield return typeof(CreateTableReceivedOrder_2018081500);
                yield return typeof(CreateTableUserCompanyRights_2018110500);
                yield return typeof(SyncableEntitiesAddColumnCreatedBy_2018110501);
                yield return typeof(ItemTemplateChildrenAndSellingPriceTablesDropUnusedColumns_2018110502);
                yield return typeof(CompanyAddColumnIsQrCodeGeneratingEnabledForPdf_2018110900);
                yield return typeof(UpdateEetStatusToDoNotEnterIfNeeded_2018111300);
                yield return typeof(DropOldTmpTablesCreatedDuringDateTimeColumnModification_2018111400);
                yield return typeof(CompanyAddColumnIsEmailOnInvoicePrinted_2019012100);
                yield return typeof(CreateTablesActivityEstablishmentCentre_2019012200);
                yield return typeof(DocumentItemAddColumnNote_2019012900);
                yield return typeof(ItemTemplateAddColumnAdditionalText_2019013000);
                yield return typeof(CompanyAddColumnsIsItemTemplateCodePrintedAndIsDocumentItemNotePrinted_2019013100);
                yield return typeof(RecreateEetDocumentInfoView_2019022400);
                yield return typeof(AddTablesAndColumnsForForeignCurrency_2019022500);
                yield return typeof(CreateWarehouseRightTableAndAddWarehouseInfoColumnsToItemTemplate_2019031100);
                yield return typeof(RecreateEetDocumentInfoView_2019031400);
                yield return typeof(AddForeignCurrencyColumnsForOtherDocumentTypes_2019041800);
                yield return typeof(AddReverseChargeFlagToDocuments_2019042600);
                yield return typeof(AddAmountInForeignCurrencyToLiquidations_2019043000);
                yield return typeof(SaleVoucherAddColumnPaymentTerminalStatus_2019052000);
                yield return typeof(AddVatCalculationMethodToDocuments_2019052001);
                yield return typeof(RecreateEetDocumentInfoViewAddColumnPaymentTerminalStatus_2019052100);
                yield return typeof(CompanyAddColumnsIsContractUsedAndIsCentreUsedAndIsActivityUsed_2019061800);
                yield return typeof(CreateTableRegistrationNumberAddColumnsForRegistrationNumberType_2019061900);
                yield return typeof(CreateColumnIsDocumentSynchronizationToPhEnabled_2019072300);
                yield return typeof(AddDocumentTemplateRelatedTables_2019072900);
                yield return typeof(AddDocumentTemplateNameNormalizedColumn_2019081500);
                yield return typeof(InvoiceAddColumnDocumentTemplateGuid_2019081900);
                yield return typeof(CreateTableAgendaRecordCount_2019082300);
                yield return typeof(CreateTablesAndColumnsRelatedToIssueSlip_2019090300);
                yield return typeof(CreateTableSaleVoucherPayment_2019090500);
                yield return typeof(DeleteSaleVoucherPaymentRelatedColumns_2019090900);
                yield return typeof(RecreateEetDocumentInfoViewToUseTerminalStatusFromSaleVoucherPayment_2019091600);
                yield return typeof(AddColumnIssueSlipTextToCompanyTable_2019092600);
                yield return typeof(BankAccountAddColumnPaymentTerminalType_2019100200);
                yield return typeof(IssueSlipAddOrderRelatedColumns_2019101100);
                yield return typeof(AddTransferredColumnToAdvanceInvoiceItemTable_2019110600);
                yield return typeof(SaleVoucherAddColumnSaleVoucherType_2019110700);
                yield return typeof(AddTableAndColumnForEkasa_2019110800);
                yield return typeof(PaymentTypeFillEkasaGeneralPaymentTypeCodeForDelivery_2019112500);
                yield return typeof(RecreateEetDocumentInfoView_2019112600);
                yield return typeof(AddSaleVoucherTypeColumnToSaleVoucherNumericalSeriesTable_2019112700);
                yield return typeof(AddPhCustomerIdColumnToCompanyTable_2019112900);
                yield return typeof(DropInvoiceTypeColumns_2019120600);
                yield return typeof(AddEkasaRegistrationStartDateColumnToCompanyTable_2019120900);
                yield return typeof(DeleteSaleVoucherPaymentsWithoutLinkToSaleVoucher_2020012000);
                yield return typeof(ItemTemplateAddColumnEetItemType_2020022800);
                yield return typeof(DocumentItemAddColumnEetItemType_2020031000);
                yield return typeof(DocumentAddColumnsForEetItem_2020031300);
                yield return typeof(AddCameraScannerColumns_2020031600);
                yield return typeof(AddEmailSignatureColumns_2020032300);
                yield return typeof(CompanyDeviceSettingsAddColumnsForPaymentTerminal_2020042300);
                yield return typeof(AddAdvanceInvoiceTypeColumnToAdvanceInvoiceTable_2020042700);
                yield return typeof(AddTableAccountingFormOfPayment_2020042800);
                yield return typeof(AddColumnTicketValueToPaymentTypeTable_2020050600);
                yield return typeof(AddColumnTicketValueToSaleVoucherPaymentTable_2020051400);
                yield return typeof(AddIsReadOnlyToUserCompanyRights_2020082100);
                yield return typeof(InvoiceAddColumnDemandForPaymentGuid_2020090300);
                yield return typeof(AdvanceInvoiceAddColumnDemandForPaymentGuid_2020091400);
                yield return typeof(AddStorageTable_2020091700);
                yield return typeof(AddAgendaFilterTable_2020092100);
                yield return typeof(AddColumnsServicedQuantityAndExpirationDateToRegistrationNumberTable_2020100500);
                yield return typeof(RenameFilterDateFromToProperty_2020101400);
                yield return typeof(RemoveReceivedOrderAgendaFilter_2020101401);
                yield return typeof(StorageDropIsNegativeStockQuantityAllowedByUserColumn_2020111600);
                yield return typeof(StorageTableAddColumnCodeNormalized_2020112300);
                yield return typeof(DropCountryTableCreateNewCountryTable_2020120900);
                yield return typeof(AddColumnsDefaultSellingPriceGuidAndDefaultAgendaToUserInfoTable_2021020900);
                yield return typeof(RemoveItemTemplateAgendaFilterAndCreateStorageParentIdIndex_2021021600);
                yield return typeof(UpdateItemTemplateWithRegistrationNumberQuantity_2021022400);
                yield return typeof(AddColumnPohodaVariantToCompanyTable_2021030200);
                yield return typeof(DropColumnIsOnlyStockedItemTemplatesDisplayedFromCompanyTable_2021031000);
                yield return typeof(DeleteStorages_2021032500);
                yield return typeof(AddWarrantyColumnsToDocumentItemWithWarrantySupport_2021040800);
                yield return typeof(AddRegistrationNumberColumnsToDocumentItemWithRegistrationNumberSupport_2021041300);
                yield return typeof(AddColumnTaxDateDefinitionToDocumentTemplateTable_2021042800);
                yield return typeof(AddMainWarehouseGuidColumnToStorage_2021051300);
                yield return typeof(AddNameNormalizedToRegistrationNumber_2021052000);
                yield return typeof(AddWarrantySupportToItemTemplate_2021071600);
                yield return typeof(DeleteOrphanSaleVoucherPayments_2021073000);
                yield return typeof(ReplaceIsEditableValueInAgendaFilters_2021080900);
                yield return typeof(AddRegistrationNumberNameColumnToSupportedTypes_2021081100);
                yield return typeof(AddColumnsAreBatchesEnabledAndAreSerialNumbersEnabledToCompany_2021101100);
                yield return typeof(AddColumnsForDescriptionsToItemTemplate_2021102900);
                yield return typeof(CreateTablesAndColumnsRelatedToIssuedOffer_2021103100);
                yield return typeof(RemoveSaleVoucherAgendaFilter_2021111800);
                yield return typeof(AddColumnIsItemTemplateDescriptionPrintedToCompanyTable_2021112200);
                yield return typeof(AddColumnIsIssuedOfferSynchronizationToPhEnabledToCompanyTable_2021112900);
                yield return typeof(AddColumnIsCardPaymentSuccessfulToSaleVoucherEkasaTable_2021120700);
                yield return typeof(AddEkasaPrinterColumnsToCompanyDeviceSettingsTable_2022010700);
                yield return typeof(AddReceivedOrderItemGuidToSaleVoucherItemTable_2022011400);
                yield return typeof(ModifyColumnsForCashTransactionTextsInCompanyTable_2022031100);
                yield return typeof(AddColumnsIsCustomerAndIsSupplierToBusinessPartner_2022031500);
                yield return typeof(AddTableExpenseCashTransactionNumericalSerie_2022031600);
                yield return typeof(AddColumnCardPaymentTransactionIdToSaleVoucherEkasa_2022042000);
                yield return typeof(RenameTableCashTransactionNumericalSerie_2022042700);
                yield return typeof(AddColumnsForPurchasePriceToItemTemplateTable_2022053000);
                yield return typeof(AddRefundSupportToSaleVoucherTables_2022063000);
                yield return typeof(AddColumnsForCorrectiveTaxDocumentToInvoiceTable_2022063001);
                yield return typeof(AddTableIssuedInvoiceCorrectiveTaxDocumentNumericalSerie_2022072600);
                yield return typeof(RenameTableInvoiceNumericalSerie_2022072800);
                yield return typeof(AddDeductionColumnsToInvoiceTable_2022083100);
                yield return typeof(AddInvoiceTypeColumnToIssuedInvoiceCorrectiveTaxDocumentNumericalSerieTable_2022091400);
                // This is one of several entries that change stored data or agenda filters rather
                // than table structure, so not every listed type alters the schema.
                yield return typeof(MigrateFiltersToNewtonsoftJson_2022111600);
                yield return typeof(AddSlovakThirdVatRateItemToVateRateItemTable_2022112500);
                yield return typeof(AddColumnSyncStatusToTableWithItemTemplateSellingPrice_2022112900);
                yield return typeof(AddColumnIsTransferOfItemsForAdvanceInvoiceTaxDocumentEnabledToCompanyTable_2022120600);
                yield return typeof(CreateTableForAdvanceInvoiceTaxDocumentAndItems_2023010500);
                yield return typeof(AddColumnDestinationDocumentTypeAndSymConstToTableDocumentTemplate_2023012600);
                yield return typeof(AddColumnVariableSymbolToTableDocumentTemplateBusinessPartner_2023020100);
                yield return typeof(DropUnusedColumnsFromTableDocumentTemplateBusinessPartner_2023020200);
                yield return typeof(AddColumnsRegisterInEnglishInvWarningInEnglishAndFooterForPrintToTableCompany_2023020700);
                yield return typeof(AddTransferredColumnToAdvanceInvoiceTaxDocumentItemTable_2023021500);
                yield return typeof(AddColumnDocumentTemplateGuidToTableAdvanceInvoice_2023031500);
                yield return typeof(AddReaderResolutionColumnsToTableCompanyDeviceSettings_2023032800);
                yield return typeof(RenamePhSyncColumnInLiquidationTables_2023042100);
                yield return typeof(AddPhSyncColumnsToLiquidationTables_2023042500);
                yield return typeof(ForceSyncForItemTemplatesAndSellingPricesAfterSyncErrorFix_2023042600);
                yield return typeof(AddColumnDocumentVariableSymbolSourceToTableBusinessPartner_2023051000);
                yield return typeof(CreateTablesForReceivedInvoice_2023060100);
                yield return typeof(AddColumnDocumentVariableSymbolSourceToTableCompany_2023060600);
                yield return typeof(AddColumnIsVatModifiedByUserToReceivedInvoiceItemAndCashTransactionItemTables_2023061900);
                yield return typeof(AddColumnsReceivedInvoiceTextDateDueForLiabilitiesAndSymConstForLiabilitiesToTableCompany_2023062200);
                yield return typeof(AddColumnsReceivedInvoiceGuidAndReceivedInvoiceLiquidationGuidToCashTransactionItemTable_2023062300);
                yield return typeof(DropEetColumnsAndView_2023062800);
                yield return typeof(ModifyColumnsForVatTypeAndVatRateInTableCompany_2023080300);
                yield return typeof(AddColumnPurchaseReverseChargeToTableItemTemplate_2023081100);
                // The last entry's suffix equals ApplicationDbVersion below; the two values
                // currently agree, and appending a migration without also changing that property
                // would leave them different.
                yield return typeof(AddDeductionColumnsToReceivedInvoiceTable_2023081600);
            }
        }

        /// <summary>
        /// Equals the suffix of the final MigrationTypes entry, 2023081600.
        /// </summary>
        protected override int ApplicationDbVersion => 2023081600;
        
        /// <summary>
        /// Lower than every numeric suffix in MigrationTypes; how it is applied is decided by the
        /// base class.
        /// </summary>
        protected override int FirstVersionWithMigrationSupport => 2016110900;
        /// <summary>
        /// Declared column type that marks an ExecutionDate column still in the old format and is
        /// the text replaced during the table rebuild.
        /// </summary>
        public const string LegacyDateTimeDataType = "datetime";
        /// <summary>
        /// Target declared type for ExecutionDate; a column already declared with exactly this
        /// string is left untouched by EnsureSchemaChangeLogExecutionDateColumnHasCorrectType.
        /// </summary>
        public const string DateTimeDataType = "bigint";
        
        /// <summary>
        /// The unwrapped connection, kept for index creation and raw SQL, which go straight to
        /// SQLite rather than through the wrapper handed to the base.
        /// </summary>
        private readonly SQLiteConnectionWithLock connection;
        /// <summary>
        /// Answers index-existence and table-schema questions (column names, declared types, stored
        /// CREATE statement) for the same connection.
        /// </summary>
        private readonly DatabaseMetadataService metadataService;

        /// <summary>
        /// The base receives a wrapped view of the connection while this class keeps the original,
        /// so both sides act on one database.
        /// </summary>
        private DatabaseMigrationService(SQLiteConnectionWithLock connection) : base(new DbConnectionWrapper(connection))
        {
            this.connection = connection;
            this.metadataService = new DatabaseMetadataService(connection);
        }

        /// <summary>
        /// Runs only on the path where the base creates the log table; both indexes are added right
        /// after it exists, so a fresh table starts with the same indexes that the verification
        /// path guarantees for older ones.
        /// </summary>
        protected override void CreateSchemaChangeLogTable()
        {
            base.CreateSchemaChangeLogTable();
            CreateSchemaChangeLogVersionColumnIndex();
            CreateSchemaChangeLogExecutionOrderColumnIndex();
        }

        /// <summary>
        /// Verification path for an existing log table: base checks first, then the two indexes are
        /// re-created if absent, and finally the two mis-recorded versions are rewritten.
        /// </summary>
        protected override void EnsureSchemaChangeLogTableHasCorrectStructure()
        {
            base.EnsureSchemaChangeLogTableHasCorrectStructure();
            EnsureSchemaChangeLogVersionColumnIndexExists();
            EnsureSchemaChangeLogExecutionOrderColumnIndexExists();
            RenameMisnamedMigrations();
        }

        private void EnsureSchemaChangeLogVersionColumnIndexExists()
        {
            // The checked name must match the one sqlite-net's CreateIndex generates, which is the
            // table name, an underscore and the column name. If the two drifted apart, the check
            // would miss an existing index and try to create another.
            if (metadataService.HasIndex("SchemaChangeLog", "SchemaChangeLog_Version"))
                return;

            CreateSchemaChangeLogVersionColumnIndex();
        }

        private void CreateSchemaChangeLogVersionColumnIndex()
        {
            // Non-unique, so several log rows may share a Version value.
            connection.CreateIndex("SchemaChangeLog", "Version", unique: false);
        }

        private void EnsureSchemaChangeLogExecutionOrderColumnIndexExists()
        {
            // Same naming rule as the Version index check; skipping here keeps repeated
            // verification from creating the index twice.
            if (metadataService.HasIndex("SchemaChangeLog", "SchemaChangeLog_ExecutionOrder"))
                return;

            CreateSchemaChangeLogExecutionOrderColumnIndex();
        }

        private void CreateSchemaChangeLogExecutionOrderColumnIndex()
        {
            // Unique, so every log row must carry a distinct ExecutionOrder; creating this index
            // over an existing table that already holds duplicate ExecutionOrder values fails.
            connection.CreateIndex("SchemaChangeLog", "ExecutionOrder", unique: true);
        }

        /// <summary>
        /// The target versions 2020012000 and 2021101100 equal the suffixes of
        /// DeleteSaleVoucherPaymentsWithoutLinkToSaleVoucher_2020012000 and
        /// AddColumnsAreBatchesEnabledAndAreSerialNumbersEnabledToCompany_2021101100, so matching
        /// log rows end up carrying the versions of listed migrations.
        /// </summary>
        private void RenameMisnamedMigrations()
        {
            // Repeat runs change nothing once no row still holds the old version, so this is
            // invoked on every verification without harm.
            RenameMisnamedMigration(2021012000, 2020012000);
            RenameMisnamedMigration(2021111000, 2021101100);
        }

        /// <summary>
        /// Updates both the numeric Version and any occurrence of the old number inside the
        /// MigrationId text, keeping the two fields consistent; zero matching rows is not an error.
        /// </summary>
        private void RenameMisnamedMigration(int oldVersion, int newVersion)
        {
            // Parameter order follows the placeholders: the new Version value, then REPLACE's
            // search and replacement text, then the WHERE filter. For example, a row with Version
            // 2021111000 gets Version 2021101100, and "2021111000" inside its MigrationId becomes
            // "2021101100".
            connection.Execute("UPDATE SchemaChangeLog SET Version = ?, MigrationId = REPLACE(MigrationId, ?, ?) WHERE Version = ?", newVersion, oldVersion, newVersion, oldVersion);
        }

        /// <summary>
        /// SQLite cannot change a column's type in place, so the table is rebuilt. The steps are to
        /// rename it aside, recreate it from its stored CREATE statement with the type swapped,
        /// copy rows with ExecutionDate converted, then drop the old copy.
        /// </summary>
        protected override void EnsureSchemaChangeLogExecutionDateColumnHasCorrectType()
        {
            string tableName = "SchemaChangeLog";
            string dateColumnName = "ExecutionDate";

            DatabaseTableInfo tableInfo = metadataService.GetTableInfo(tableName);
            // A missing log table is treated as an error rather than something to create, because
            // there is nothing here to rebuild.
            if (tableInfo == null)
            {
                throw new Exception($"Cannot migrate table '{tableName}' because it does not exist.");
            }

            DatabaseColumnInfo dateColumn = tableInfo.Columns.FirstOrDefault(c => c.Name == dateColumnName);
            // Nothing to do when the column is absent or already declared exactly as bigint, which
            // also makes repeated calls return early after a successful rebuild.
            if (dateColumn == null || dateColumn.Type == DateTimeDataType)
            {
                return;
            }

            // Becomes SchemaChangeLogTmp; the rename fails if a table with that name already
            // exists.
            string tableNameTmp = tableName + "Tmp";

            // Renaming first frees the original name so the stored CREATE statement, which still
            // names SchemaChangeLog, can run unchanged apart from the type. In SQLite the table's
            // indexes move with the rename and vanish at the later DROP, so the Version and
            // ExecutionOrder indexes exist again only once the Ensure…IndexExists methods run.
            connection.Execute($"ALTER TABLE {tableName} RENAME TO {tableNameTmp}");

            // Uses the CREATE statement captured before the rename, so the new table keeps every
            // other column definition as it was.
            string createTableSql = tableInfo.Sql;
            createTableSql = metadataService.ReplaceColumnDataType(createTableSql, dateColumnName, LegacyDateTimeDataType, DateTimeDataType);

            connection.Execute(createTableSql);

            // Column metadata also comes from the pre-rename snapshot and keeps table order, with
            // ExecutionDate pulled out so it can be placed last.
            List<string> columnNames = tableInfo.Columns.Where(c => c.Name != dateColumnName).Select(c => c.Name).ToList();

            // ExecutionDate is appended last in both the insert list and the select list so
            // positions pair up. For columns Id, Version, ExecutionDate, the insert list is "Id,
            // Version, ExecutionDate".
            string insertColumnNamesString = columnNames.Concat(Enumerables.Create(dateColumnName)).JoinStringsWith(", ");
            // The select side lists the same columns but replaces ExecutionDate with the
            // conversion expression from SqlUtils.CreateDateToTicksSql; for the example above it
            // is "Id, Version, " followed by that expression.
            string selectColumnNamesString = columnNames.Concat(Enumerables.Create(SqlUtils.CreateDateToTicksSql(dateColumnName))).JoinStringsWith(", ");

            string copyColumnsSql = $"INSERT INTO {tableName}({insertColumnNamesString}) SELECT {selectColumnNamesString} FROM {tableNameTmp}";
            // Copies every row from the renamed table into the new one, converting only the date
            // column.
            connection.Execute(copyColumnsSql);

            // Dropping the renamed copy last means a failure during the copy leaves the old rows
            // in SchemaChangeLogTmp rather than losing them.
            connection.Execute($"DROP TABLE {tableNameTmp}");
        }

        /// <summary>
        /// Passes the exception and the position identifier supplied by the caller to the
        /// application error log.
        /// </summary>
        protected override void LogException(Exception e, string sourceCodePositionId)
        {
            LogProvider.ErrorLog.LogError(LoggedError.Create(e, sourceCodePositionId));
        }
    }
}
