/*
 * Adds a duplicate check on the EET signature and security codes to document repositories. It runs
 * one parameterised EXISTS query against the mapped table of the concrete document type.
 */
namespace Pohoda.Core.Repository.Repositories.Documents
{
    using System;
    using Pohoda.Core.DataModels;
    using Pohoda.Core.Eet;
    using Pohoda.Core.Filters.AgendaFilterModels;

    public abstract class AccountableDocumentRepositoryBase<TAccountableDocument, TDocumentFilterModel> : DocumentRepositoryBase<TAccountableDocument, TDocumentFilterModel>, IAccountableDocumentRepository<TAccountableDocument>
         where TAccountableDocument : SyncableEntityBase, IAccountableDocument, new()
         where TDocumentFilterModel : DocumentAgendaFilterModel
    {
        /// <summary>
        /// True when another document of this table carries the same EET signature and security code.
        /// </summary>
        public bool ExistsDocumentWithSameEetIntegrityCode(Guid excludedDocumentGuid, string taxPayerSignatureCode, string taxPayerSecurityCode)
        {
            var mapping = GetConnection().GetMapping<TAccountableDocument>();
            // The three ? placeholders bind in order to the excluded Guid, the signature code and
            // the security code. A null code is compared as SQL NULL, which matches nothing, so
            // the result is false.
            string sql = $"SELECT EXISTS (SELECT * FROM {mapping.TableName} WHERE {nameof(SyncableEntityBase.Guid)} <> ? " +
                         $"AND {nameof(IEetDocument.EetTaxPayerSignatureCode)} = ? AND {nameof(IEetDocument.EetTaxPayerSecurityCode)} = ?)";
            return GetConnection().ExecuteScalar<bool>(sql, excludedDocumentGuid, taxPayerSignatureCode, taxPayerSecurityCode);
        }
    }
}
