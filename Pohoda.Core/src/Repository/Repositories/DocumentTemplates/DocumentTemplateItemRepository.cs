/*
 * Loads document template items in two ways: as whole entities for one template via GetQuery, or
 * as bare Guids for many templates via raw SQL run through GetInBatches, with repeated Guids
 * removed.
 */
namespace Pohoda.Core.Repository.Repositories.DocumentTemplates
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Pohoda.Core.DataModels;
    using Pohoda.Core.DataTypes;

    using SQLite;

    public class DocumentTemplateItemRepository : SyncableEntityRepositoryBase<DocumentTemplateItem>
    {
        public List<DocumentTemplateItem> GetDocumentTemplateItems(Guid documentId)
        {
            return GetQuery().Where(i => i.DocumentTemplateGuid == documentId).ToList();
        }

        public List<Guid> GetDocumentTemplateItemGuidListByDocumentTemplateGuidIncludingDeleted(IEnumerable<Guid> documentTemplateGuids)
        {
            // Distinct keeps each item Guid once in the joined results of all batches.
            return GetInBatches(documentTemplateGuids, this.GetDocumentTemplateItemGuidList).Distinct().ToList();
        }

        private List<Guid> GetDocumentTemplateItemGuidList(IEnumerable<Guid> documentTemplateGuids)
        {
            TableMapping tableMapping = GetConnection().GetMapping<DocumentTemplateItem>();
            // The table name comes from the sqlite-net mapping, and the WHERE tests only the
            // template link, so no status column narrows the rows.
            string sqlExpression = $@"SELECT Guid as Guid FROM {tableMapping.TableName} WHERE DocumentTemplateGuid IN ({GetCommaSeparatedQuotedGuidListQueryString(documentTemplateGuids)})";
            return GetConnection().Query<GuidHolder>(sqlExpression).Select(g => g.Guid).ToList();
        }
    }
}
