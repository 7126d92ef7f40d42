/*
 * Reads the business-partner rows attached to document templates. One path returns only the row
 * Guids for many templates, using raw SQL passed through GetInBatches. The other returns full
 * entities for a single template through GetQuery.
 */
namespace Pohoda.Core.Repository.Repositories.DocumentTemplates
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Pohoda.Core.DataModels;
    using Pohoda.Core.DataTypes;

    using SQLite;

    public class DocumentTemplateBusinessPartnerRepository : EntityRepositoryBase<DocumentTemplateBusinessPartner>
    {
        public List<Guid> GetDocumentTemplateBusinessPartnerGuidListByDocumentTemplateGuidIncludingDeleted(IEnumerable<Guid> documentTemplateGuids)
        {
            // Distinct keeps each Guid once in the combined results of all batches.
            return GetInBatches(documentTemplateGuids, this.GetDocumentTemplateBusinessPartnerGuidList).Distinct().ToList();
        }

        private List<Guid> GetDocumentTemplateBusinessPartnerGuidList(IEnumerable<Guid> documentTemplateGuids)
        {
            TableMapping tableMapping = GetConnection().GetMapping<DocumentTemplateBusinessPartner>();
            // The SQL tests only DocumentTemplateGuid, so rows come back whatever their other
            // columns hold. The alias keeps the result column named Guid so it maps onto
            // GuidHolder.
            string sqlExpression = $@"SELECT Guid as Guid FROM {tableMapping.TableName} WHERE DocumentTemplateGuid IN ({GetCommaSeparatedQuotedGuidListQueryString(documentTemplateGuids)})";
            return GetConnection().Query<GuidHolder>(sqlExpression).Select(g => g.Guid).ToList();
        }

        public List<DocumentTemplateBusinessPartner> GetDocumentTemplateBusinessPartnersByDocumentTemplateGuid(Guid documentTemplateGuid)
        {
            return GetQuery().Where(x => x.DocumentTemplateGuid == documentTemplateGuid).ToList();
        }
    }
}
