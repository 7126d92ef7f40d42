using System.Linq;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Eet;
using SQLite;

namespace Pohoda.Core.Extensions
{
    /// <summary>
    /// Filters of the EET document overview.
    /// </summary>
    public static class EetDocumentInfoTableQueryExtensions
    {
        /// <summary>
        /// Keeps the documents whose EET status still needs sending.
        /// </summary>
        public static TableQuery<EetDocumentInfo> FilterPendingEetDocuments(this TableQuery<EetDocumentInfo> query)
        {
            return query.Where(x => EetConstants.PendingEetDocumentStatuses.Contains(x.EetStatus));
        }

        /// <summary>
        /// Keeps the documents that no pending or waiting payment terminal payment holds back.
        /// </summary>
        public static TableQuery<EetDocumentInfo> FilterPaymentTerminalStatus(this TableQuery<EetDocumentInfo> query)
        {
            return query.Where(x => x.CanSendToEetByPaymentTerminalStatus);
        }
    }
}
