/*
 * Base holder of the inputs every filter section generator receives: the typed section model, the
 * optional entity table info, the entity type and whether grouping by entity id was generated.
 * Callers that know only the untyped interface set the model through an explicit property that
 * checks its type before storing it.
 */
using System;

using JetBrains.Annotations;

using Pohoda.Core.Extensions;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators;
using Pohoda.Core.Filters.SectionModels;

namespace Pohoda.Core.Filters.SectionSqlGenerators.Params {
    public class FilterSectionSqlGeneratorParams<TFilterSectionModel> : IFilterSectionSqlGeneratorParams where TFilterSectionModel : IFilterSectionModel {
        IFilterSectionModel IFilterSectionSqlGeneratorParams.FilterSectionModel {
            get => FilterSectionModel;
            // Null resets the typed model to its default. A model of any type other than
            // TFilterSectionModel throws, naming both the given and the expected type, so the
            // typed property never holds a model of the wrong type.
            set {
                if (value == null) {
                    FilterSectionModel = default;
                } else {
                    if (!(value is TFilterSectionModel typedFilterSectionModel)) {
                        throw new Exception("Unexpected filter section model type: " + value.GetType().FullName + ". Expected type: " + typeof(TFilterSectionModel).FullName);
                    }

                    FilterSectionModel = typedFilterSectionModel;
                }
            }
        }

        public TFilterSectionModel FilterSectionModel { get; set; }

        [CanBeNull]
        public FilterQueryTableInfo EntityTableInfo { get; set; }

        public Type EntityType { get; set; }

        public bool IsGroupByEntityIdGenerated { get; set; }
    }
}
