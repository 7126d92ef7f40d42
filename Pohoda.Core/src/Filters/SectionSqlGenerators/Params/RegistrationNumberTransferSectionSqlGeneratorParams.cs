/*
 * Inputs for registration-number-transfer filter sections: the base params plus an optional
 * item-template table info, which may be null.
 */
using JetBrains.Annotations;

using Pohoda.Core.Filters.AgendaFilterSqlGenerators;
using Pohoda.Core.Filters.SectionModels;

namespace Pohoda.Core.Filters.SectionSqlGenerators.Params {
    public class RegistrationNumberTransferSectionSqlGeneratorParams<TFilterSectionModel> : FilterSectionSqlGeneratorParams<TFilterSectionModel>, IRegistrationNumberTransferSectionSqlGeneratorParams where TFilterSectionModel : IFilterSectionModel {
        [CanBeNull]
        public FilterQueryTableInfo ItemTemplateTableInfo { get; set; }
    }
}
