/*
 * Reads document item rows that belong to a master document, linked through each item's MasterGuid
 * column. The LINQ methods go through GetQuery and differ only in whether rows flagged IsDeleted
 * are filtered out. The Guid-list methods build raw SQL against the table name taken from the
 * connection's mapping for TDocumentItem. Items can be looked up by document ids, and documents by
 * item ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pohoda.Core.Constants;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataTypes;
using SQLite;
using Velsara.Common.Extensions;
using Velsara.DependencyInjection;

namespace Pohoda.Core.Repository {
    public abstract class DocumentItemRepositoryBase<TDocumentItem> : EntityRepositoryBase<TDocumentItem>, IDocumentItemRepository<TDocumentItem>
        where TDocumentItem : DataMemberWithGuid, IDocumentItem, new() {

        public virtual List<TDocumentItem> GetDocumentItems(Guid documentId) {
            // Only items not flagged IsDeleted and whose MasterGuid equals the given document id
            // are returned; the other LINQ lookup drops the IsDeleted condition.
            return (from i in GetQuery() where (!i.IsDeleted) && (i.MasterGuid == documentId) select i).ToList();
        }

        public List<TDocumentItem> GetDocumentItemsIncludingDeleted(Guid documentId) {
            return (from i in GetQuery() where i.MasterGuid == documentId select i).ToList();
        }

        /// <summary>
        /// Gets list of ids of document items that correspond to given <paramref name="documentIds"/>, including deleted
        /// document items.
        /// </summary>
        public List<Guid> GetDocumentItemIdsIncludingDeleted(IEnumerable<Guid> documentIds) {
            // Ids are queried in batches of at most SqlConstants.QueryParameterMaxCount, and each
            // batch's results are appended here; an empty input yields no batch and so an empty
            // list.
            var ids = new List<Guid>();
            foreach (IEnumerable<Guid> checkDeliveryNoteLineIdsBatch in documentIds.Split(SqlConstants.QueryParameterMaxCount)) {
                var mapping = GetConnection().GetMapping<TDocumentItem>();
                // Each Guid is wrapped in single quotes so the IN list reads like 'a','b'; no
                // IsDeleted condition is added, so deleted items are returned as well.
                IEnumerable<string> idsAsStrings = checkDeliveryNoteLineIdsBatch.Select(g => $"'{g}'");
                string queryString = "SELECT Guid FROM " + mapping.TableName + " WHERE MasterGuid IN (" +
                                   idsAsStrings.JoinStringsWith(",") + ")";
                List<Guid> alreadyDeliveryNoteIdsAsOrderGuids =
                    GetConnection().Query<GuidHolder>(queryString).Select(h => h.Guid).ToList();
                ids.AddRange(alreadyDeliveryNoteIdsAsOrderGuids);
            }
            return ids;
        }

        protected TableQuery<TDocumentItem> GetQueryExcludingDeleted() {
            return (from i in GetQuery() where !i.IsDeleted select i);
        }

        public List<Guid> GetDocumentGuidsByDocumentItemGuids(IEnumerable<Guid> documentItemIds) {
            var mapping = GetConnection().GetMapping<TDocumentItem>();
            // DISTINCT makes a document with several matching items appear once; the whole id list
            // goes into one IN clause.
            string queryString = "SELECT DISTINCT MasterGuid FROM " + mapping.TableName + " WHERE Guid IN (" +
                                 this.GetCommaSeparatedQuotedGuidListQueryString(documentItemIds) + ")";
            List<Guid> documentGuids = GetConnection().QueryScalars<Guid>(queryString).ToList();
            return documentGuids;
        }
    }
}
