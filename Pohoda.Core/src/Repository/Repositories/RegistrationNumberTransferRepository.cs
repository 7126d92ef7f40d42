/*
 * Builds registration number transfer grid rows by having an SQL generator turn the filter model
 * into a query, then mapping that query's result onto RegistrationNumberTransferGridRow objects
 * through the base grid helper.
 */
#nullable enable
using System.Collections.Generic;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators;
using MvvmCross;

namespace Pohoda.Core.Repository.Repositories
{
    public class RegistrationNumberTransferRepository : RegistrationNumberRepositoryBase<RegistrationNumberTransferAgendaFilterModel>
    {
        public List<RegistrationNumberTransferGridRow> GetRegistrationNumberTransferGridRows(RegistrationNumberTransferAgendaFilterModel filterModel)
        {
            // The generator is resolved from the MvvmCross IoC container on each call instead of
            // being kept in a field.
            var sqlGenerator = Mvx.IoCProvider.Resolve<RegistrationNumberTransferAgendaFilterSqlGenerator>();
            var sqlResult = sqlGenerator.GenerateQuerySql(filterModel);

            return GetGridDataWithSpecifiedModel<RegistrationNumberTransferGridRow>(sqlResult);
        }
    }
}
