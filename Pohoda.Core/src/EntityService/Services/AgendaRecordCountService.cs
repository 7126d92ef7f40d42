/*
 * Keeps per-agenda record counts, current and maximum, in the local store, and maps an entity type
 * to its agenda through AgendaInfoService. Counts arrive either as a bulk RecordCountsByAgendaDto
 * covering a fixed set of agendas, or as a limit warning attached to one entity's API response. In
 * both cases the server's current count is raised by the number of local entities that are new and
 * not yet synchronized. Increment and decrement adjust the stored current count as entities are
 * added or removed locally. The async variants wrap the synchronous methods in ExecuteAsync or
 * ExecuteAsyncInTransaction.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.CompanyInfo.Dto;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Extensions;
using Pohoda.Core.Repository;
using Pohoda.Core.Repository.Repositories;
using Pohoda.Core.Services;

namespace Pohoda.Core.EntityService.Services
{
    public class AgendaRecordCountService : EntityServiceBase<AgendaRecordCount, AgendaRecordCountRepository>
    {
        private AgendaInfoService agendaInfoService;
        /// <summary>
        /// Resolved from the MvvmCross container on first use and cached in the field, so later
        /// calls reuse the same instance.
        /// </summary>
        private AgendaInfoService AgendaInfoService => agendaInfoService ?? (agendaInfoService = Mvx.IoCProvider.Resolve<AgendaInfoService>());

        public Task<AgendaRecordCount> GetAgendaRecordCountByEntityTypeAsync<TEntity>(CancellationToken token = default)
        {
            return ExecuteAsync(GetAgendaRecordCountByEntityType<TEntity>, token);
        }

        public AgendaRecordCount GetAgendaRecordCountByEntityType<TEntity>()
        {
            // The agenda type is derived from the generic entity type, so callers pick the agenda
            // by type argument rather than by value.
            var agendaInfo = AgendaInfoService.GetAgendaInfoByEntityType<TEntity>();
            return Repository.GetAgendaRecordCount(agendaInfo.AgendaType);
        }

        public Task<List<AgendaRecordCount>> GetAllAgendaRecordCounts(CancellationToken token = default)
        {
            return ExecuteAsync(() => Repository.GetAllAgendaRecordCounts(), token);
        }

        public Task InsertOrUpdateAgendaRecordCountFromEntityApiResponseAsync<TEntity>(ApiResponse<TEntity> response, CancellationToken token = default)
            where TEntity : class, ISyncableEntity
        {
            return ExecuteAsyncInTransaction(() => InsertOrUpdateAgendaRecordCountFromEntityApiResponse(response), token);
        }

        public void InsertOrUpdateAgendaRecordCountFromEntityApiResponse<TEntity>(ApiResponse<TEntity> response)
            where TEntity : class, ISyncableEntity
        {
            // A null response, or a response without data, leaves the stored counts unchanged.
            var entity = response?.Data;
            if (entity == null)
            {
                return;
            }

            // Only the first additional info with non-null Data is used. If the response carries
            // none, nothing is stored.
            var agendaRecordLimitWarningInfoDto = entity.GetAdditionalInfos<AgendaRecordLimitWarningInfoDto>().FirstOrDefault(w => w.Data != null);
            if (agendaRecordLimitWarningInfoDto == null)
            {
                return;
            }

            var agendaType = AgendaInfoService.GetAgendaInfoByEntityType<TEntity>().AgendaType;

            // The warning supplies the server figures, and CreateAgendaRecordCount adds the local
            // pending entities. For example, server current 48 and max 50 with 2 unsynchronized
            // local records are stored as current 50, max 50.
            var newAgendaRecordCount = CreateAgendaRecordCount<TEntity>(agendaType, agendaRecordLimitWarningInfoDto.Data);
            Repository.InsertOrUpdateRecordCount(newAgendaRecordCount);
        }

        public void IncrementAgendaCurrentRecordCount<TEntity>()
        {
            var agendaInfo = AgendaInfoService.GetAgendaInfoByEntityType<TEntity>();
            Repository.IncrementAgendaCurrentRecordCount(agendaInfo.AgendaType);
        }

        public void DecrementAgendaCurrentRecordCount<TEntity>()
        {
            var agendaInfo = AgendaInfoService.GetAgendaInfoByEntityType<TEntity>();
            Repository.DecrementAgendaCurrentRecordCount(agendaInfo.AgendaType);
        }

        public Task InsertOrUpdateRecordCountsByAgendaAsync(RecordCountsByAgendaDto recordCounts, CancellationToken token = default)
        {
            return ExecuteAsyncInTransaction(() => InsertOrUpdateRecordCountsByAgenda(recordCounts), token);
        }

        public void InsertOrUpdateRecordCountsByAgenda(RecordCountsByAgendaDto recordCounts)
        {
            // The sequence is built lazily, so each CreateAgendaRecordCount call, including its
            // repository count query, runs only as this loop advances.
            foreach (var recordCount in CreateAgendaRecordCountEntities(recordCounts))
            {
                Repository.InsertOrUpdateRecordCount(recordCount);
            }
        }

        /// <summary>
        /// Yields one record per listed agenda in a fixed order; agendas not listed here are never
        /// written by the bulk update. The DTO and each listed property must be non-null, because
        /// CreateAgendaRecordCount reads their fields directly.
        /// </summary>
        private IEnumerable<AgendaRecordCount> CreateAgendaRecordCountEntities(RecordCountsByAgendaDto recordCountsByAgenda)
        {
            yield return CreateAgendaRecordCount<IssuedInvoice>(AgendaTypeEnum.IssuedInvoice, recordCountsByAgenda.Invoices);
            yield return CreateAgendaRecordCount<AdvanceInvoice>(AgendaTypeEnum.AdvanceInvoice, recordCountsByAgenda.AdvanceInvoices);
            yield return CreateAgendaRecordCount<AdvanceInvoiceTaxDocument>(AgendaTypeEnum.AdvanceInvoiceTaxDocument, recordCountsByAgenda.AdvanceInvoiceTaxDocuments);
            yield return CreateAgendaRecordCount<SaleVoucher>(AgendaTypeEnum.SaleVoucher, recordCountsByAgenda.SaleVouchers);
            yield return CreateAgendaRecordCount<CashTransaction<CashTransactionItem>>(AgendaTypeEnum.CashTransaction, recordCountsByAgenda.CashTransactions);
            yield return CreateAgendaRecordCount<ReceivedOrder>(AgendaTypeEnum.ReceivedOrder, recordCountsByAgenda.ReceivedOrders);
            yield return CreateAgendaRecordCount<ItemTemplate>(AgendaTypeEnum.ItemTemplate, recordCountsByAgenda.ItemTemplates);
            yield return CreateAgendaRecordCount<BusinessPartner>(AgendaTypeEnum.BusinessPartner, recordCountsByAgenda.BusinessPartners);
            yield return CreateAgendaRecordCount<IssueSlip>(AgendaTypeEnum.IssueSlip, recordCountsByAgenda.IssueSlips);
            yield return CreateAgendaRecordCount<IssuedOffer>(AgendaTypeEnum.IssuedOffer, recordCountsByAgenda.IssuedOffers);
            yield return CreateAgendaRecordCount<ReceivedInvoice>(AgendaTypeEnum.ReceivedInvoice, recordCountsByAgenda.ReceivedInvoices);
        }

        private AgendaRecordCount CreateAgendaRecordCount<TEntity>(AgendaTypeEnum agendaType, AgendaRecordCountDto agendaRecordCount) where TEntity : class, ISyncableEntity
        {
            // The pending count comes from the TEntity repository, so TEntity has to correspond to
            // agendaType for the sum to describe that agenda.
            var notSynchronizedEntityCount = DetermineNewNotSynchronizedEntityCount<TEntity>();
            return new AgendaRecordCount
            {
                AgendaType = agendaType,
                CurrentCount = agendaRecordCount.CurrentCount + notSynchronizedEntityCount,
                MaxCount = agendaRecordCount.MaxCount
            };
        }

        private int DetermineNewNotSynchronizedEntityCount<TEntity>() where TEntity : class, ISyncableEntity
        {
            // The repository for TEntity is resolved from the container on every call rather than
            // cached.
            return Mvx.IoCProvider.Resolve<ISyncableEntityRepository<TEntity>>().GetNewNotSynchronizedEntityCount();
        }
    }
}
