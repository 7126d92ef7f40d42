/*
 * Reads selling prices through the repository's valid-price query in three ways: all of them, only
 * those that apply on a document issue date, or only the basic price. It also checks whether a
 * price with a given code applies on a date. Each query runs inside ExecuteAsync with the caller's
 * cancellation token. A price can be deleted by pushing it to the API or by the API removing it.
 * In either case the item template price links that carry its Guid are removed after the base
 * deletion.
 */
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Extensions;
using Pohoda.Core.Repository.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.EntityService.Services
{
    public class SellingPriceService : SyncableEntityServiceBase<SellingPrice, SellingPriceRepository>
    {
        /// <summary>
        /// Returns the first valid price whose Type is BasicPrice, or null when there is none.
        /// </summary>
        public Task<SellingPrice> GetBasicSellingPriceAsync(CancellationToken token = default)
        {
            return ExecuteAsync(() =>
            {
                return Repository.GetValidSellingPricesQuery()
                    .FirstOrDefault(s => s.Type == SellingPriceTypeEnum.BasicPrice);
            }, token);
        }

        public Task<List<SellingPrice>> GetValidSellingPricesAsync(CancellationToken token = default)
        {
            return ExecuteAsync(() =>
            {
                return Repository.GetValidSellingPricesQuery()
                    .ToList();
            }, token);
        }

        /// <summary>
        /// True only when some price has this code, is not Permanent, and has the date inside its
        /// bounds. Both bounds are inclusive, and a null bound is open. A Permanent price yields
        /// false even when its code matches.
        /// </summary>
        public Task<bool> IsSellingPriceValidAsync(string sellingPriceType, DateTime documentIssueDate, CancellationToken token = default)
            => ExistAsync(sp =>
                sp.Code == sellingPriceType &&
                sp.ValidityType != SellingPriceValidityTypeEnum.Permanent &&
                (sp.ValidFrom == null || sp.ValidFrom <= documentIssueDate) &&
                (sp.ValidTo == null || sp.ValidTo >= documentIssueDate)
            , token);

        /// <summary>
        /// Unlike the parameterless overload, this keeps only successfully synchronized prices,
        /// applies the same inclusive, null-open date window, and sorts by CodeNormalized. For
        /// example, a price with ValidFrom set and ValidTo null passes for any issue date on or
        /// after ValidFrom.
        /// </summary>
        public Task<List<SellingPrice>> GetValidSellingPricesAsync(DateTime documentIssueDate, CancellationToken token = default)
        {
            return ExecuteAsync(() =>
            {
                return Repository.GetValidSellingPricesQuery()
                    .WhereSuccessfullySynchronized()
                    .Where(x =>
                        (x.ValidFrom == null || x.ValidFrom <= documentIssueDate) &&
                        (x.ValidTo == null || x.ValidTo >= documentIssueDate))
                    .OrderBy(x => x.CodeNormalized)
                    .ToList();
            }, token);
        }

        public override void DeleteEntityAfterSynchronizationToApi(SellingPrice entity)
        {
            base.DeleteEntityAfterSynchronizationToApi(entity);
            DeleteRelatedChildRecords(entity.Guid);
        }

        public override void DeleteEntityBySynchronizationFromApi(Guid entityId)
        {
            base.DeleteEntityBySynchronizationFromApi(entityId);
            DeleteRelatedChildRecords(entityId);
        }

        /// <summary>
        /// Resolves the two link services from the IoC container on each call and deletes their
        /// rows that point at this price's Guid.
        /// </summary>
        private void DeleteRelatedChildRecords(Guid entityId)
        {
            Mvx.IoCProvider.Resolve<ItemTemplateSellingPriceService>().DeleteEntitiesBySellingPriceGuid(entityId);
            Mvx.IoCProvider.Resolve<ItemTemplateToItemTemplateChildSellingPriceService>().DeleteEntitiesBySellingPriceGuid(entityId);
        }
    }
}
