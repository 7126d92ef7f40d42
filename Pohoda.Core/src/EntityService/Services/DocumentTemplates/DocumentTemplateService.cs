/*
 * Manages document templates together with their items and business partners. It covers paged,
 * name-filtered grid loading, loading one template with its children, storing templates downloaded
 * from the API, and deleting a template with its children. The three child repositories are
 * resolved from the MvvmCross IoC container on first access and then cached in fields. Downloaded
 * templates are marked synchronized and split into new and existing ones. New ones are inserted
 * with all their children; existing ones are updated and their children reconciled by Guid into
 * inserts, updates and deletes. Afterwards each template raises a change notification and its
 * synchronization info is deleted.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Extensions;
using Pohoda.Core.DataTypes;
using Pohoda.Core.EntityService.Helpers;
using Pohoda.Core.Extensions;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Repository.Repositories;
using Pohoda.Core.Repository.Repositories.DocumentTemplates;
using MvvmCross;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.EntityService.Services.DocumentTemplates
{
    public class DocumentTemplateService : SyncableEntityServiceBase<DocumentTemplate, DocumentTemplateRepository>
    {
        private DocumentTemplateItemRepository documentTemplateItemRepository;
        /// <summary>
        /// Resolved from the IoC container on the first read and cached in the backing field, so
        /// later reads reuse the same instance.
        /// </summary>
        private DocumentTemplateItemRepository DocumentTemplateItemRepository
        {
            get { return documentTemplateItemRepository ?? (documentTemplateItemRepository = Mvx.IoCProvider.Resolve<DocumentTemplateItemRepository>()); }
        }

        private DocumentTemplateBusinessPartnerRepository documentTemplateBusinessPartnerRepository;
        private DocumentTemplateBusinessPartnerRepository DocumentTemplateBusinessPartnerRepository
        {
            get { return documentTemplateBusinessPartnerRepository ?? (documentTemplateBusinessPartnerRepository = Mvx.IoCProvider.Resolve<DocumentTemplateBusinessPartnerRepository>()); }
        }

        private EntitySynchronizationInfoRepository entitySynchronizationInfoRepository;
        private EntitySynchronizationInfoRepository EntitySynchronizationInfoRepository
        {
            get { return entitySynchronizationInfoRepository ?? (entitySynchronizationInfoRepository = Mvx.IoCProvider.Resolve<EntitySynchronizationInfoRepository>()); }
        }

        public Task<List<DocumentTemplate>> LoadGridDataAsync(DocumentTemplateAgendaFilterModel documentTemplateAgendaFilterModel, CancellationToken token = default)
        {
            return ExecuteAsync(() => LoadGridData(documentTemplateAgendaFilterModel), token);
        }

        private List<DocumentTemplate> LoadGridData(DocumentTemplateAgendaFilterModel documentTemplateAgendaFilterModel)
        {
            // Every grid query starts from templates that are not deleted.
            var query = Repository
                .GetQuery()
                .WhereNotDeleted();
            // The text filter is added only when the searched text has non-whitespace content. It
            // is a substring match on the normalized name, with the searched text passed in
            // unchanged.
            if (!documentTemplateAgendaFilterModel.SearchedTextFilterSectionModel.SearchedText.IsNullOrWhiteSpace())
            {
                query = query
                    .Where(x => x.DocumentTemplateNameNormalized.Contains(documentTemplateAgendaFilterModel.SearchedTextFilterSectionModel.SearchedText));
            }

            // Ordering comes before Skip/Take so that pages follow name order. For example,
            // SkipCount 20 and TakeCount 10 return the 21st to 30th templates by normalized name.
            query = query.OrderBy(i => i.DocumentTemplateNameNormalized);
            return query
              .Skip(documentTemplateAgendaFilterModel.PagingInfo.SkipCount)
              .Take(documentTemplateAgendaFilterModel.PagingInfo.TakeCount)
              .ToList();
        }

        /// <summary>
        /// Returns null when no template has this Guid, and in that case no child lookups are made.
        /// Otherwise the loaded child lists replace the entity's Items and BusinessPartners.
        /// </summary>
        public override DocumentTemplate GetEntityWithChildren(Guid entityId)
        {
            var entity = Repository.GetEntity(entityId);
            if (entity == null)
            {
                return null;
            }
            entity.Items = DocumentTemplateItemRepository.GetDocumentTemplateItems(entityId);
            entity.BusinessPartners = DocumentTemplateBusinessPartnerRepository.GetDocumentTemplateBusinessPartnersByDocumentTemplateGuid(entityId);
            return entity;
        }

        protected override void InsertOrUpdateEntitiesDownloadedFromApi(IEnumerable<DocumentTemplate> entities)
        {
            var entityList = entities.ToList();
            // Marking happens before the split, so new and updated templates are both stored as
            // synchronized.
            entityList.ForEach(template => template.MarkAsSynchronized());

            var splitEntities = SplitEntitiesBySaveAction(entityList);
            InsertDocumentTemplatesWithItemsAndBusinessPartnersFromApi(splitEntities.NewEntities);
            UpdateDocumentTemplatesWithItemsAndBusinessPartnersFromApi(splitEntities.UpdatedEntities);

            // Notifications and removal of synchronization infos run only after both the insert
            // and update passes have finished, and they cover every downloaded template.
            entityList.ForEach(NotifyEntityChanged);
            EntitySynchronizationInfoRepository.DeleteSynchronizationInfosForEntities(entityList);
        }

        /// <summary>
        /// Each template's Items and BusinessPartners must be non-null, because SelectMany throws
        /// on a null inner sequence.
        /// </summary>
        private void InsertDocumentTemplatesWithItemsAndBusinessPartnersFromApi(IReadOnlyCollection<DocumentTemplate> documentTemplateList)
        {
            var templateItemsToInsert = documentTemplateList.SelectMany(e => e.Items).ToList();
            var businessPartnersToInsert = documentTemplateList.SelectMany(x => x.BusinessPartners).ToList();

            // Parent rows are inserted before their children. Each child insert is preceded by an
            // EnsureEntitiesNotExist call on the same list.
            Repository.InsertEntities(documentTemplateList);
            DocumentTemplateItemRepository.EnsureEntitiesNotExist(templateItemsToInsert);
            DocumentTemplateItemRepository.InsertEntities(templateItemsToInsert);
            DocumentTemplateBusinessPartnerRepository.EnsureEntitiesNotExist(businessPartnersToInsert);
            DocumentTemplateBusinessPartnerRepository.InsertEntities(businessPartnersToInsert);
        }

        /// <summary>
        /// Downloaded children are matched by Guid against the stored child Guids of the same
        /// templates, including deleted rows, so a re-sent child that was deleted locally counts as
        /// existing. With stored {A, B} and downloaded {B, C}, C lands in NewItems, B in
        /// UpdatedItems and A in RemovedItems.
        /// </summary>
        private void UpdateDocumentTemplatesWithItemsAndBusinessPartnersFromApi(IReadOnlyCollection<DocumentTemplate> documentTemplateList)
        {
            var templateItems = documentTemplateList.SelectMany(d => d.Items).ToList();
            var existingTemplateItemGuidList = DocumentTemplateItemRepository.GetDocumentTemplateItemGuidListByDocumentTemplateGuidIncludingDeleted(documentTemplateList.Select(e => e.Guid)).ToList();
            EnumerableChanges<DocumentTemplateItem, Guid> templateItemChanges = templateItems.DetermineChangesFrom(existingTemplateItemGuidList, i => i.Guid, g => g);

            var businessPartners = documentTemplateList.SelectMany(d => d.BusinessPartners).ToList();
            var existingBusinessPartnerGuidList = DocumentTemplateBusinessPartnerRepository.GetDocumentTemplateBusinessPartnerGuidListByDocumentTemplateGuidIncludingDeleted(documentTemplateList.Select(e => e.Guid)).ToList();
            EnumerableChanges<DocumentTemplateBusinessPartner, Guid> businessPartnerChanges = businessPartners.DetermineChangesFrom(existingBusinessPartnerGuidList, i => i.Guid, g => g);

            // Templates are updated first, then items, then business partners, each in insert,
            // update, delete order.
            Repository.UpdateEntities(documentTemplateList);
            DocumentTemplateItemRepository.EnsureEntitiesNotExist(templateItemChanges.NewItems);
            DocumentTemplateItemRepository.InsertEntities(templateItemChanges.NewItems);
            // For updated children the downloaded version (Current) is what gets written.
            DocumentTemplateItemRepository.UpdateEntities(templateItemChanges.UpdatedItems.Select(t => t.Current));
            // Null entries are filtered out of the removed set before deleting.
            DocumentTemplateItemRepository.DeleteEntities(templateItemChanges.RemovedItems.WhereNotNull());
            DocumentTemplateBusinessPartnerRepository.EnsureEntitiesNotExist(businessPartnerChanges.NewItems);
            DocumentTemplateBusinessPartnerRepository.InsertEntities(businessPartnerChanges.NewItems);
            DocumentTemplateBusinessPartnerRepository.UpdateEntities(businessPartnerChanges.UpdatedItems.Select(t => t.Current));
            DocumentTemplateBusinessPartnerRepository.DeleteEntities(businessPartnerChanges.RemovedItems.WhereNotNull());
        }

        /// <summary>
        /// Collects the Guids of all the template's items and business partners, deleted ones
        /// included. It deletes those children first, then deletes the template through the base
        /// class and returns that result.
        /// </summary>
        public override DeleteEntityResult DeleteEntity(Guid entityId)
        {
            var templateItemGuidList = DocumentTemplateItemRepository.GetDocumentTemplateItemGuidListByDocumentTemplateGuidIncludingDeleted(Enumerables.Create(entityId));
            var templateBusinessPartnerGuidList = DocumentTemplateBusinessPartnerRepository.GetDocumentTemplateBusinessPartnerGuidListByDocumentTemplateGuidIncludingDeleted(Enumerables.Create(entityId));

            DocumentTemplateItemRepository.DeleteEntities(templateItemGuidList);
            DocumentTemplateBusinessPartnerRepository.DeleteEntities(templateBusinessPartnerGuidList);
            return base.DeleteEntity(entityId);
        }
    }
}
