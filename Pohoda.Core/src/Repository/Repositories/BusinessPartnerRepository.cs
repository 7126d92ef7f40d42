/*
 * Reads single columns of one business partner by its Guid without loading the whole entity. Each
 * method resolves the table name through the IoC container and builds a one-column SELECT with the
 * Guid quoted into the WHERE clause. It then returns the scalar result from the connection.
 */
using System;
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Services.DatabaseServices;
using Velsara.Common.Constants.Enums;

namespace Pohoda.Core.Repository.Repositories
{
    public class BusinessPartnerRepository : FilterableEntityRepositoryBase<BusinessPartner, BusinessPartnerAgendaFilterModel>
    {
        public string LoadBusinessPartnerNumber(Guid businessPartnerGuid)
        {
            // The table name is resolved from the container on every call, so the query uses
            // whatever name the provider maps to BusinessPartner.
            var tableName = Mvx.IoCProvider.Resolve<IDatabaseTableNameProvider>().GetTableName<BusinessPartner>();

            // The Guid is embedded as a quoted string literal, and IS compares it with the stored
            // Guid text.
            var query = $"SELECT {nameof(BusinessPartner.Number)} FROM {tableName} " +
                        $"WHERE {nameof(BusinessPartner.Guid)} IS '{businessPartnerGuid}'";

            return GetConnection().ExecuteScalar<string>(query);
        }

        public string LoadBusinessPartnerContract(Guid businessPartnerGuid)
        {
            var tableName = Mvx.IoCProvider.Resolve<IDatabaseTableNameProvider>().GetTableName<BusinessPartner>();

            var query = $"SELECT {nameof(BusinessPartner.Contract)} FROM {tableName} " +
                        $"WHERE {nameof(BusinessPartner.Guid)} IS '{businessPartnerGuid}'";

            return GetConnection().ExecuteScalar<string>(query);
        }

        public DocumentVariableSymbolSourceEnum LoadBusinessPartnerVariableSymbolSource(Guid businessPartnerGuid)
        {
            var tableName = Mvx.IoCProvider.Resolve<IDatabaseTableNameProvider>().GetTableName<BusinessPartner>();

            var query = $"SELECT {nameof(BusinessPartner.DocumentVariableSymbolSource)} FROM {tableName} " +
                        $"WHERE {nameof(BusinessPartner.Guid)} IS '{businessPartnerGuid}'";

            // ExecuteScalar converts the stored column value straight to the enum type.
            return GetConnection().ExecuteScalar<DocumentVariableSymbolSourceEnum>(query);
        }

        public int? LoadBusinessPartnerDueDateLimit(Guid businessPartnerGuid)
        {
            var tableName = Mvx.IoCProvider.Resolve<IDatabaseTableNameProvider>().GetTableName<BusinessPartner>();

            var query = $"SELECT {nameof(BusinessPartner.DueDateLimit)} FROM {tableName} " +
                        $"WHERE {nameof(BusinessPartner.Guid)} IS '{businessPartnerGuid}'";

            // The nullable result type lets an empty limit come back as null instead of zero.
            return GetConnection().ExecuteScalar<int?>(query);
        }
    }
}
