/*
 * Registration number generator for the transfer agenda. It reuses the whole registration number
 * base, including the rewritten joins, grouping and ordering. It then applies the selected
 * registration number section to the finished result, so that section runs after
 * ApplySpecificSqlParts.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionModels.RegistrationNumberSections;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using System;
using System.Collections.Generic;

namespace Pohoda.Core.Filters.AgendaFilterSqlGenerators
{
    public class RegistrationNumberTransferAgendaFilterSqlGenerator : RegistrationNumberAgendaFilterSqlGeneratorBase<RegistrationNumberTransferAgendaFilterModel>
    {
        protected override AgendaFilterSqlGeneratorResult CreateSqlGeneratorResultForModel(RegistrationNumberTransferAgendaFilterModel model, Func<IEnumerable<string>> getSelectSqlPartFunc)
        {
            var result = base.CreateSqlGeneratorResultForModel(model, getSelectSqlPartFunc);

            ApplyFilterSection(model.SelectedRegistrationNumberFilterSectionModel, result);

            return result;
        }
    }
}
