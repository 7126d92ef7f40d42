using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.EntityService;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.Filters;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels.SearchFilterSections;
using Pohoda.Core.Filters.SectionSqlGenerators;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.Services;
using Pohoda.Core.Providers;
using Pohoda.Core.Services.Sql;
using Velsara.Common.Extensions;
using Xunit;

namespace Enterprise.Tests.Core.AreaC
{
    [Collection(CoreProgramCollection.Name)]
    public class FilterSectionSqlTests
    {
        public FilterSectionSqlTests(CoreProgram program)
        {
            // Rows in the company database that the migrations built, as the synchronization stores them.
            var connection = Mvx.IoCProvider.Resolve<IDatabaseProvider>().Connection;
            if (!connection.Table<RegistrationNumber>().Any(r => r.Name == "SN 50% A"))
            {
                var itemTemplate = Guid.NewGuid();
                connection.Insert(new ItemTemplate { Guid = itemTemplate, Code = "SN", Name = "Scanner", RegistrationNumberType = RegistrationNumberType.SerialNumber });
                connection.Insert(new RegistrationNumber { Guid = Guid.NewGuid(), Name = "SN 50% A", Quantity = 1, ItemTemplateGuid = itemTemplate });
                connection.Insert(new RegistrationNumber { Guid = Guid.NewGuid(), Name = "SN 500 B", Quantity = 1, ItemTemplateGuid = itemTemplate });
            }
        }

        /// <summary>The serial-number picker of an issued invoice, searched as its screen does (SearchFilterAsync).</summary>
        private static RegistrationNumberTransferAgendaFilterModel SearchFilter(string searchedKeyword)
        {
            var filter = Mvx.IoCProvider.Resolve<IAgendaFilterCache>()
                .GetAgendaFilterByAgendaType<RegistrationNumberTransferAgendaFilterModel>(FilterAgendaTypeEnum.RegistrationNumberTransferForInvoice);
            filter.RegistrationNumberSearchedTextFilterSectionModel.IsActive = true;
            filter.RegistrationNumberSearchedTextFilterSectionModel.SearchedText = searchedKeyword.NormalizeForSearch();
            return filter;
        }

        [Fact]
        public async Task RegistrationNumberSearch_MatchesAPercentSignLiterallyOnTheDatabase()
        {
            var filter = SearchFilter("50%");

            var query = Mvx.IoCProvider.Resolve<RegistrationNumberTransferAgendaFilterSqlGenerator>().GenerateQuerySql(filter);
            Assert.Contains("(rn.Name LIKE @RegistrationNumberSearchedText_NormalizedSearchedText ESCAPE '-')", query.SqlFragment.Sql);
            var parameter = Assert.Single(query.SqlFragment.QueryParameters, p => p.Name == "@RegistrationNumberSearchedText_NormalizedSearchedText");
            Assert.Equal("%50-%%", parameter.Value);

            var rows = await Mvx.IoCProvider.Resolve<RegistrationNumberTransferService>().LoadRegistrationNumberTransferGridRowAsync(filter, CancellationToken.None);
            Assert.Equal(new[] { "SN 50% A" }, rows.Select(r => r.Name));
        }

        [Fact]
        public async Task IssuedInvoiceList_FilteredByAmount_KeepsTotalsWithinBothBoundsInclusive()
        {
            var connection = Mvx.IoCProvider.Resolve<IDatabaseProvider>().Connection;
            foreach (var (number, total) in new[] { ("FA-C-1000", 1000m), ("FA-C-1500", 1500m), ("FA-C-2000", 2000m), ("FA-C-2500", 2500m) })
            {
                connection.Insert(new IssuedInvoice { Guid = Guid.NewGuid(), DocumentNumber = number, Date = DateTime.Today, TotalPriceWithVAT = total, TotalPriceInForeignCurrency = total, CompanyName = "Amount filter" });
            }

            // The issued invoice list's filter, as its filter screen sets an amount range.
            var filter = Mvx.IoCProvider.Resolve<IAgendaFilterCache>().GetAgendaFilterByAgendaType<IssuedInvoiceAgendaFilterModel>(FilterAgendaTypeEnum.IssuedInvoice);
            filter.AmountFromToFilterSectionModel.IsActive = true;
            filter.AmountFromToFilterSectionModel.AmountFrom = 1000m;
            filter.AmountFromToFilterSectionModel.AmountTo = 2000m;
            var rows = await Mvx.IoCProvider.Resolve<IFilterableEntityService<IssuedInvoice>>().LoadGridDataAsync(filter, CancellationToken.None);

            Assert.Equal(new[] { "FA-C-1000", "FA-C-1500", "FA-C-2000" }, rows.Where(r => r.CompanyName == "Amount filter").Select(r => r.DocumentNumber).OrderBy(n => n));
        }

        [Fact]
        public async Task IssuedInvoiceList_FilteredByOneIssueDay_KeepsTheInvoicesOfThatDayOnly()
        {
            var connection = Mvx.IoCProvider.Resolve<IDatabaseProvider>().Connection;
            DateTime day = DateTime.Today.AddDays(-5);
            foreach (var (number, date) in new[] { ("FA-D-1", day.AddDays(-1).AddHours(23)), ("FA-D-2", day), ("FA-D-3", day.AddHours(18)), ("FA-D-4", day.AddDays(1)) })
            {
                connection.Insert(new IssuedInvoice { Guid = Guid.NewGuid(), DocumentNumber = number, Date = date, CompanyName = "Date filter" });
            }

            // The issued invoice list's filter, as its filter screen sets the same day as both limits.
            var filter = Mvx.IoCProvider.Resolve<IAgendaFilterCache>().GetAgendaFilterByAgendaType<IssuedInvoiceAgendaFilterModel>(FilterAgendaTypeEnum.IssuedInvoice);
            filter.IssueDateFromToFilterSectionModel.IsActive = true;
            filter.IssueDateFromToFilterSectionModel.DateFromToFilter.DateFrom = day;
            filter.IssueDateFromToFilterSectionModel.DateFromToFilter.DateTo = day;
            var rows = await Mvx.IoCProvider.Resolve<IFilterableEntityService<IssuedInvoice>>().LoadGridDataAsync(filter, CancellationToken.None);

            Assert.Equal(new[] { "FA-D-2", "FA-D-3" }, rows.Where(r => r.CompanyName == "Date filter").Select(r => r.DocumentNumber).OrderBy(n => n));
        }

        [Fact]
        public async Task ASavedListFilter_IsTheOneTheListGetsAfterTheCompanyIsOpenedAgain()
        {
            var cache = Mvx.IoCProvider.Resolve<IAgendaFilterCache>();
            var filters = Mvx.IoCProvider.Resolve<IAgendaFilterService<IssuedInvoiceAgendaFilterModel>>();
            var original = cache.GetAgendaFilterByAgendaType<IssuedInvoiceAgendaFilterModel>(FilterAgendaTypeEnum.IssuedInvoice);
            var filter = cache.GetAgendaFilterByAgendaType<IssuedInvoiceAgendaFilterModel>(FilterAgendaTypeEnum.IssuedInvoice);
            filter.AmountFromToFilterSectionModel.IsActive = true;
            filter.AmountFromToFilterSectionModel.AmountFrom = 100m;
            filter.AmountFromToFilterSectionModel.AmountTo = 250.5m;
            try
            {
                // What the filter screen does on confirming, then what opening the company does.
                await filters.InsertOrUpdateAgendaFilter(filter, FilterAgendaTypeEnum.IssuedInvoice);
                await cache.InitializeAgendaFilterByAgendaTypeDictionary();

                var reopened = cache.GetAgendaFilterByAgendaType<IssuedInvoiceAgendaFilterModel>(FilterAgendaTypeEnum.IssuedInvoice);
                Assert.True(reopened.AmountFromToFilterSectionModel.IsActive);
                Assert.Equal(100m, reopened.AmountFromToFilterSectionModel.AmountFrom);
                Assert.Equal(250.5m, reopened.AmountFromToFilterSectionModel.AmountTo);
            }
            finally
            {
                await filters.InsertOrUpdateAgendaFilter(original, FilterAgendaTypeEnum.IssuedInvoice);
            }
        }

        [Fact]
        public void ABlankSearchAddsNoCondition()
        {
            var query = Mvx.IoCProvider.Resolve<RegistrationNumberTransferAgendaFilterSqlGenerator>().GenerateQuerySql(SearchFilter("   "));

            Assert.DoesNotContain("LIKE", query.SqlFragment.Sql);
            Assert.Empty(query.SqlFragment.QueryParameters);
        }

        [Fact]
        public void ASectionGeneratorRefusesParamsOfAnotherKind()
        {
            var generator = Mvx.IoCProvider.Resolve<IFilterSectionSqlGenerator<RegistrationNumberSearchedTextFilterSectionModel>>();
            var otherParams = new DocumentFilterSectionSqlGeneratorParams<RegistrationNumberSearchedTextFilterSectionModel>();

            var error = Assert.Throws<Exception>(() => generator.GenerateSql(otherParams));
            Assert.Contains("Unexpected params type", error.Message);
        }

        [Fact]
        public void ChangingTheSearchedTextAsksForTheSummaryAgainButShowingTheSectionDoesNot()
        {
            var section = new RegistrationNumberSearchedTextFilterSectionModel();
            var senders = new List<object>();
            using var token = Mvx.IoCProvider.Resolve<IMvxMessenger>().Subscribe<RecomputeDocumentSummaryMessage>(m => senders.Add(m.Sender));

            section.IsActive = true;
            Assert.Empty(senders);

            section.SearchedText = "A1";
            Assert.Same(section, Assert.Single(senders));
        }
    }
}
