/*
 * Handles advance invoices. It stores invoices received by synchronization and then recomputes
 * each one's liquidation status. For grid rows it fills in related-document info and a tax
 * document creation status. That status depends on payment, currency, existing related documents,
 * the company's VAT payer type and the number of days since the payment date.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataTypes;
using Pohoda.Core.EntityService.Services.Documents.Transfer;
using Pohoda.Core.Extensions;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Repository.Repositories.Documents;
using MvvmCross;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.EntityService.Services.Documents
{
    public class AdvanceInvoiceService : DocumentWithLiquidationsService<AdvanceInvoice, AdvanceInvoiceItem, AdvanceInvoiceLiquidation, AdvanceInvoiceRepository, AdvanceInvoiceLiquidationRepository, AdvanceInvoiceAgendaFilterModel>
    {
        /// <summary>
        /// Resolved once in the constructor.
        /// </summary>
        protected AdvanceInvoiceLiquidationRepository AdvanceInvoiceLiquidationRepository { get; set; }

        public override bool IsDocumentAffectingItemTemplateQuantity => false;

        public override IEnumerable<RegistrationNumberType> SupportedRegistrationNumberTypes => Enumerable.Empty<RegistrationNumberType>();

        public AdvanceInvoiceService()
        {
            AdvanceInvoiceLiquidationRepository = Mvx.IoCProvider.Resolve<AdvanceInvoiceLiquidationRepository>();
        }

        public Task InsertOrUpdateBySynchronizationAsync(List<AdvanceInvoice> advanceInvoices, CancellationToken token = default)
        {
            return ExecuteAsyncInTransaction(() =>
            {
                InsertOrUpdateBySynchronization(advanceInvoices);
            }, token);
        }

        /// <summary>
        /// Stores the invoices with their items as the server sent them, then recomputes the
        /// liquidation status of each. A null list does nothing.
        /// </summary>
        private void InsertOrUpdateBySynchronization(List<AdvanceInvoice> advanceInvoices)
        {
            if (advanceInvoices == null)
            {
                return;
            }

            InsertOrUpdateEntitiesDownloadedFromApi(advanceInvoices);
            // Statuses are recomputed only after the whole list has been stored.
            foreach (var advanceInvoice in advanceInvoices)
            {
                UpdateDocumentLiquidationStatus(advanceInvoice);
            }
        }

        public override void LoadAdditionalDataForGrid(List<AdvanceInvoice> advanceInvoiceList)
        {
            UpdateInfoIfRelatedDocumentCanBeDisplayed(advanceInvoiceList);
            SetAdvanceInvoiceTaxDocumentCreationStatus(advanceInvoiceList);
        }

        private void SetAdvanceInvoiceTaxDocumentCreationStatus(List<AdvanceInvoice> advanceInvoiceList)
        {
            // Only home-currency invoices are looked up, because foreign-currency ones always get
            // None. The sequence is lazy and is enumerated by the repository call.
            var advanceInvoiceHomeCurrencyGuids = advanceInvoiceList
                .Where(i => i.CurrencyGuid == App.Session.HomeCurrency.Guid)
                .Select(i => i.Guid);

            var advanceInvoicePaymentDateList = Mvx.IoCProvider.Resolve<AdvanceInvoiceLiquidationRepository>()
                .GetAdvanceInvoicePaymentDateAllAtOnce(advanceInvoiceHomeCurrencyGuids);

            // When no payment dates come back, the statuses of the rows are left as they were.
            // Otherwise every row is set, and a row without a matching date is passed null.
            if (advanceInvoicePaymentDateList.Count > 0)
            {
                advanceInvoiceList.ForEach(ai =>
                {
                    var paymentDate = advanceInvoicePaymentDateList.FirstOrDefault(i => i.AdvanceInvoiceGuid == ai.Guid);
                    SetAdvanceInvoiceTaxDocumentCreationStatus(ai, paymentDate);
                });
            }
        }

        public void SetAdvanceInvoiceTaxDocumentCreationStatus(AdvanceInvoice advanceInvoice, AdvanceInvoicePaymentDateInfo advanceInvoicePaymentDateInfo)
        {
            advanceInvoice.AdvanceInvoiceTaxDocumentCreationStatus = GetAdvanceInvoiceTaxDocumentCreationStatus(advanceInvoice, advanceInvoicePaymentDateInfo);
        }

        /// <summary>
        /// Builds a payment-date info for this invoice from a bare date and applies the same rules.
        /// </summary>
        public void SetAdvanceInvoiceTaxDocumentCreationStatus(AdvanceInvoice advanceInvoice, DateTime advanceInvoicePaymentDate)
        {
            var advanceInvoicePaymentDateInfo = new AdvanceInvoicePaymentDateInfo()
            {
                AdvanceInvoiceGuid = advanceInvoice.Guid,
                Date = advanceInvoicePaymentDate
            };
            advanceInvoice.AdvanceInvoiceTaxDocumentCreationStatus = GetAdvanceInvoiceTaxDocumentCreationStatus(advanceInvoice, advanceInvoicePaymentDateInfo);
        }

        /// <summary>
        /// Returns None when the invoice is unpaid or in a foreign currency. An existing tax
        /// document relation gives AllPaymentsHave. Otherwise a non-VAT-payer company, an existing
        /// invoice relation or a missing date gives None. Example: a paid home-currency invoice of
        /// a VAT payer, with no relations and paid 10 days ago, gives Before15Days; paid 20 days
        /// ago, it gives After15Days.
        /// </summary>
        private AdvanceInvoiceTaxDocumentCreationStatusEnum GetAdvanceInvoiceTaxDocumentCreationStatus(AdvanceInvoice advanceInvoice, AdvanceInvoicePaymentDateInfo advanceInvoicePaymentDate)
        {
            var status = AdvanceInvoiceTaxDocumentCreationStatusEnum.None;
            if (!advanceInvoice.Zaplacena || advanceInvoice.IsDocumentInForeignCurrency)
            {
                return status;
            }

            if (advanceInvoice.HasRelationToAdvanceInvoiceTaxDocument)
            {
                status = AdvanceInvoiceTaxDocumentCreationStatusEnum.AllPaymentsHaveAdvanceInvoiceTaxDocumentCreated;
            }
            else
            {
                if (App.Session.Company.PayerType == PayerTypeEnum.NotVatPayer)
                {
                    return status;
                }
                if (!advanceInvoice.HasRelationToInvoice)
                {
                    if (advanceInvoicePaymentDate == null)
                    {
                        return status;
                    }

                    // Both sides are midnight dates, so this is a whole day count. Exactly 15 days
                    // still counts as Before15Days.
                    var daysDifference = (DateTime.Today.Date - advanceInvoicePaymentDate.Date).TotalDays;
                    status = daysDifference <= 15 ? AdvanceInvoiceTaxDocumentCreationStatusEnum.AllPaymentsWithoutAdvanceInvoiceTaxDocumentBefore15Days : AdvanceInvoiceTaxDocumentCreationStatusEnum.AllPaymentsWithoutAdvanceInvoiceTaxDocumentAfter15Days;
                }
            }
            return status;
        }

        private void UpdateInfoIfRelatedDocumentCanBeDisplayed(List<AdvanceInvoice> advanceInvoices)
        {
            // Delegates to the transfer service for advance invoice to advance invoice tax
            // document transfers.
            Mvx.IoCProvider.Resolve<IDocumentIntoDocumentTransferService<AdvanceInvoice, AdvanceInvoiceItem, AdvanceInvoiceTaxDocument, AdvanceInvoiceTaxDocumentItem>>()
                .UpdateInfoOfTargetDocuments(advanceInvoices);
        }

        public async Task<bool> IsAdvanceInvoiceTransferredToIssuedInvoice(Guid advanceInvoiceGuid, CancellationToken token)
        {
            // True when any relation exists with this advance invoice as the source and an issued
            // invoice as the target.
            var documentIntoDocumentRelationInfos = await LoadDocumentIntoDocumentRelationInfosBySourceDocumentAsync<IssuedInvoice, IssuedInvoiceItem>(advanceInvoiceGuid, token);
            return documentIntoDocumentRelationInfos.Any();
        }
    }
}
