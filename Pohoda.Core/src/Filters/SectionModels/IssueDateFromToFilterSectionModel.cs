/*
 * Default when DateFrom matches the provider's default and DateTo is unset; empty only when both
 * dates are unset.
 */
using MvvmCross;
using Pohoda.Core.Services;

namespace Pohoda.Core.Filters.SectionModels
{
    public class IssueDateFromToFilterSectionModel : DateFromToFilterSectionModel
    {
        /// <summary>
        /// The provider is resolved on every call; if its DefaultDateFrom is null, default and
        /// empty coincide.
        /// </summary>
        public override bool IsDefault()
            => this.DateFromToFilter.DateFrom == Mvx.IoCProvider.Resolve<IDocumentIssueDateDefaultFilterValuesProvider>().DefaultDateFrom && this.DateFromToFilter.DateTo == null;
        public override bool IsEmpty()
            => this.DateFromToFilter.DateFrom == null && this.DateFromToFilter.DateTo == null;
    }
}
