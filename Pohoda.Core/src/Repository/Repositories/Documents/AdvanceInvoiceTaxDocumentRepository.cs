/*
 * Reads which advance invoice each advance invoice tax document was made from. Rows map onto
 * DocumentIntoDocumentRelationInfo with the advance invoice as source, the same shape
 * AdvanceInvoiceRepository produces.
 */
namespace Pohoda.Core.Repository.Repositories.Documents
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Pohoda.Core.DataModels.Documents;
    using Pohoda.Core.DataTypes;
    using Pohoda.Core.Filters.AgendaFilterModels;
    using SQLite;

    public class AdvanceInvoiceTaxDocumentRepository : AccountableDocumentRepositoryBase<AdvanceInvoiceTaxDocument, AdvanceInvoiceTaxDocumentAgendaFilterModel>
    {
        public List<DocumentIntoDocumentRelationInfo> LoadRelationsToAdvanceInvoice(IEnumerable<Guid> advanceInvoiceTaxDocumentIds)
        {
            return GetInBatches(advanceInvoiceTaxDocumentIds, this.GetAdvanceInvoiceRelationInfo).ToList();
        }

        public List<DocumentIntoDocumentRelationInfo> GetAdvanceInvoiceRelationInfo(IEnumerable<Guid> advanceInvoiceTaxDocumentIds)
        {
            TableMapping tableMapping = GetConnection().GetMapping<AdvanceInvoiceTaxDocument>();
            // The query reads only the tax document table, with no join and no status test, so
            // each listed tax document found gives one row.
            string sqlExpression = $@"SELECT Guid AS TargetDocumentId, AdvanceInvoiceGuid AS SourceDocumentId " +
                    $" FROM {tableMapping.TableName} WHERE Guid IN ({GetCommaSeparatedQuotedGuidListQueryString(advanceInvoiceTaxDocumentIds)})";

            return GetConnection().Query<DocumentIntoDocumentRelationInfo>(sqlExpression);
        }
    }
}
