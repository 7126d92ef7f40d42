/*
 * Exercises the running program's filtering through its MvvmCross container. It covers the SQL
 * that the serial-number picker's filter builds, the date presets, the issued invoice and business
 * partner lists narrowed by their filter sections, a saved filter surviving a reload, the message
 * a section sends, and the advance invoice summary. Filters come from the program's filter cache
 * and are changed as their screens change them, then handed to the SQL generator or the entity and
 * document services. Tests that need more data put it on the server through a second client and
 * synchronize. In finally they delete it and synchronize again, so later tests see the server's
 * usual data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using Pohoda.Core;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.EntityService;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.Filters;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.Enums;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionModels.SearchFilterSections;
using Pohoda.Core.Filters.SectionSqlGenerators;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.Services;
using Pohoda.Core.Providers;
using Pohoda.Core.Services;
using Pohoda.Core.Services.Sql;
using Enterprise.Tests.Jobs;
using Velsara.Common.Extensions;
using Xunit;

namespace Enterprise.Tests.Core.Filters
{
    /// <summary>
    /// Shares the started program with the other tests of its collection, so the container, session
    /// and synchronized data are the program's own.
    /// </summary>
    [Collection(StartedProgramCollection.Name)]
    public class FilterSectionSqlTests
    {
        private readonly StartedProgram program;

        public FilterSectionSqlTests(StartedProgram program)
        {
            this.program = program;
        }

        /// <summary>The serial-number picker of an issued invoice, searched as its screen does (SearchFilterAsync).</summary>
        private static RegistrationNumberTransferAgendaFilterModel SearchFilter(string searchedKeyword)
        {
            // Takes the picker's filter from the cache, switches its search section on and stores
            // the keyword normalized, as the screen does before searching.
            var filter = Mvx.IoCProvider.Resolve<IAgendaFilterCache>()
                .GetAgendaFilterByAgendaType<RegistrationNumberTransferAgendaFilterModel>(FilterAgendaTypeEnum.RegistrationNumberTransferForInvoice);
            filter.RegistrationNumberSearchedTextFilterSectionModel.IsActive = true;
            filter.RegistrationNumberSearchedTextFilterSectionModel.SearchedText = searchedKeyword.NormalizeForSearch();
            return filter;
        }

        [Fact]
        public void RegistrationNumberSearch_MatchesAPercentSignLiterally()
        {
            var filter = SearchFilter("50%");

            var query = Mvx.IoCProvider.Resolve<RegistrationNumberTransferAgendaFilterSqlGenerator>().GenerateQuerySql(filter);
            // The keyword goes in as a parameter, and the LIKE uses '-' as its escape character.
            Assert.Contains("(rn.Name LIKE @RegistrationNumberSearchedText_NormalizedSearchedText ESCAPE '-')", query.SqlFragment.Sql);
            var parameter = Assert.Single(query.SqlFragment.QueryParameters, p => p.Name == "@RegistrationNumberSearchedText_NormalizedSearchedText");
            // The value wraps the keyword in % on both sides for a contains-match and writes the
            // user's % as -% so it matches only a percent sign: 50% becomes %50-%%.
            Assert.Equal("%50-%%", parameter.Value);
        }

        [Fact]
        public void RegistrationNumberSearch_WithoutAPercentSign_FindsTheNumbersThatContainTheText()
        {
            // A blank search adds no condition, so the only LIKE comes from the serial-number
            // section, whose text is written into the SQL itself rather than passed as a
            // parameter.
            var filter = SearchFilter("   ");
            filter.RegistrationNumberForRegistrationNumberFilterSectionModel.HasSerialNumber = true;
            filter.RegistrationNumberForRegistrationNumberFilterSectionModel.RegistrationNumber = "A1";

            var query = Mvx.IoCProvider.Resolve<RegistrationNumberTransferAgendaFilterSqlGenerator>().GenerateQuerySql(filter);
            Assert.Contains("(rn.Name LIKE '%A1%')", query.SqlFragment.Sql);
        }

        [Fact]
        public void DatePresets_Last30DaysEndsToday_AndTheAgeBucketsLeaveNoDayOut()
        {
            // Today is taken from the program's date-time service, not the machine clock.
            var today = Mvx.IoCProvider.Resolve<IDateTimeService>().Now.Date;
            var range = new DateFromToFilterComponentModel();
            (DateTime?, DateTime?) Preset(PredefinedFilterDateRangeEnum preset)
            {
                // Setting the preset is what fills DateFrom and DateTo; the same range object is
                // reused for every preset.
                range.SelectedDateRangeType = preset;
                return (range.DateFrom, range.DateTo);
            }

            // Last30Days counts today, so it runs 30 days from today minus 29. The age buckets
            // follow one another day by day: yesterday back to 29 days ago, 30 to 89, 90 to 179
            // and 180 to 359 days ago. Each bucket ends one day after the next one starts, so no
            // day is missed.
            Assert.Equal((today.AddDays(-29), today), Preset(PredefinedFilterDateRangeEnum.Last30Days));
            Assert.Equal((today.AddDays(-29), today.AddDays(-1)), Preset(PredefinedFilterDateRangeEnum.LessThan30DaysAgo));
            Assert.Equal((today.AddDays(-89), today.AddDays(-30)), Preset(PredefinedFilterDateRangeEnum.From30To90DaysAgo));
            Assert.Equal((today.AddDays(-179), today.AddDays(-90)), Preset(PredefinedFilterDateRangeEnum.From90To180Days));
            Assert.Equal((today.AddDays(-359), today.AddDays(-180)), Preset(PredefinedFilterDateRangeEnum.From180To360Days));
        }

        [Fact]
        public async Task IssuedInvoiceList_FilteredByAmount_KeepsTotalsWithinBothBoundsInclusive()
        {
            // The server's two invoices (1 588.80 and 2 557.70), synchronized.
            Assert.Equal(new[] { "FV000001", "FV000002" }, await ServerInvoicesListed(filter => (filter.AmountFromToFilterSectionModel.IsActive, filter.AmountFromToFilterSectionModel.AmountFrom, filter.AmountFromToFilterSectionModel.AmountTo) = (true, 1588.8m, 2557.7m)));
            // Both bounds count: exactly 1588.8 to 2557.7 keeps both invoices, and lowering the
            // upper bound by 0.1 to 2557.6 drops the second.
            Assert.Equal(new[] { "FV000001" }, await ServerInvoicesListed(filter => (filter.AmountFromToFilterSectionModel.IsActive, filter.AmountFromToFilterSectionModel.AmountFrom, filter.AmountFromToFilterSectionModel.AmountTo) = (true, 1000m, 2557.6m)));
        }

        [Fact]
        public async Task IssuedInvoiceList_FilteredByOneIssueDay_KeepsTheInvoicesOfThatDayOnly()
        {
            // The server's invoices of 20 November and 1 December, synchronized.
            var day = new DateTime(2026, 11, 20);
            // With the same day as both start and end, only the invoice of that day is kept; the
            // later one is not.
            Assert.Equal(new[] { "FV000001" }, await ServerInvoicesListed(filter =>
            {
                filter.IssueDateFromToFilterSectionModel.IsActive = true;
                (filter.IssueDateFromToFilterSectionModel.DateFromToFilter.DateFrom, filter.IssueDateFromToFilterSectionModel.DateFromToFilter.DateTo) = (day, day);
            }));
        }

        /// <summary>The server's invoices that the issued invoice list keeps with its filter set as its filter screen sets it.</summary>
        private static async Task<IEnumerable<string>> ServerInvoicesListed(Action<IssuedInvoiceAgendaFilterModel> set)
        {
            // The caller's action sets the cached filter's sections before the grid data is loaded
            // with it.
            var filter = Mvx.IoCProvider.Resolve<IAgendaFilterCache>().GetAgendaFilterByAgendaType<IssuedInvoiceAgendaFilterModel>(FilterAgendaTypeEnum.IssuedInvoice);
            set(filter);
            var rows = await Mvx.IoCProvider.Resolve<IFilterableEntityService<IssuedInvoice>>().LoadGridDataAsync(filter, CancellationToken.None);
            // Keeps only the invoices of the server's two partners and sorts them by number, so
            // other invoices in the program do not change the result and the order is fixed.
            return rows.Where(r => r.CompanyName == "Alfa Servis s.r.o." || r.CompanyName == "Beta Market a.s.").Select(r => r.DocumentNumber).OrderBy(n => n).ToList();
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
            // The finally block saves the filter taken first back, for tests that read the list
            // filter later.
            try
            {
                // What the filter screen does on confirming, then what opening the company does.
                await filters.InsertOrUpdateAgendaFilter(filter, FilterAgendaTypeEnum.IssuedInvoice);
                // Rebuilding the cache from storage is what opening the company does, so the
                // reopened filter must come from the saved row, not from the object changed above.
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
            // A keyword of spaces alone adds neither a LIKE nor a query parameter.
            var query = Mvx.IoCProvider.Resolve<RegistrationNumberTransferAgendaFilterSqlGenerator>().GenerateQuerySql(SearchFilter("   "));

            Assert.DoesNotContain("LIKE", query.SqlFragment.Sql);
            Assert.Empty(query.SqlFragment.QueryParameters);
        }

        [Fact]
        public void ASectionGeneratorRefusesParamsOfAnotherKind()
        {
            var generator = Mvx.IoCProvider.Resolve<IFilterSectionSqlGenerator<RegistrationNumberSearchedTextFilterSectionModel>>();
            // These params carry the right section type but are of the document kind, which the
            // registration-number generator rejects.
            var otherParams = new DocumentFilterSectionSqlGeneratorParams<RegistrationNumberSearchedTextFilterSectionModel>();

            // Assert.Throws matches the exact type Exception only, not a subclass of it.
            var error = Assert.Throws<Exception>(() => generator.GenerateSql(otherParams));
            Assert.Contains("Unexpected params type", error.Message);
        }

        [Fact]
        public void ChangingTheSearchedTextAsksForTheSummaryAgainButShowingTheSectionDoesNot()
        {
            var section = new RegistrationNumberSearchedTextFilterSectionModel();
            var senders = new List<object>();
            // Subscribe, unlike its main-thread variant, delivers on the publishing thread, so
            // senders fills at once; disposing the token at the end unsubscribes.
            using var token = Mvx.IoCProvider.Resolve<IMvxMessenger>().Subscribe<RecomputeDocumentSummaryMessage>(m => senders.Add(m.Sender));

            // Switching the section on publishes nothing; only a change of the text asks for the
            // summary again, with the section itself as the sender.
            section.IsActive = true;
            Assert.Empty(senders);

            section.SearchedText = "A1";
            Assert.Same(section, Assert.Single(senders));
        }

        [Fact]
        public async Task TheAddressDuplicateOption_KeepsOutAPartnerWhoseStreetAndCityRecurOnlyWithDifferentPartners()
        {
            // Put on the server by the user's other client: one partner with Alfa Servis' street and the ZIP and city of
            // Delta Doprava and Epsilon Kavárna, another with Alfa Servis' whole address.
            var otherClient = new SalesScreens.OtherClient(program.Server.ApiUrl, StartedProgram.Company);
            // The unique partner shares only its street with an existing partner, and its ZIP and
            // city with two others; the twin repeats an existing partner's whole address.
            var (unique, twin) = (Guid.NewGuid(), Guid.NewGuid());
            otherClient.Send(HttpMethod.Put, "businesspartner", new JsonObject { ["Guid"] = unique.ToString(), ["CompanyName"] = "Théta Sklad s.r.o.", ["Street"] = "Nádražní 8", ["ZIP"] = "60200", ["City"] = "Brno" });
            otherClient.Send(HttpMethod.Put, "businesspartner", new JsonObject { ["Guid"] = twin.ToString(), ["CompanyName"] = "Ióta Servis s.r.o.", ["Street"] = "Nádražní 8", ["ZIP"] = "11000", ["City"] = "Praha" });
            // Reopening the company and synchronizing brings both new partners into the phone's
            // database before the list is filtered.
            program.OpenCompany();
            program.Phone.Synchronize();
            try
            {
                var filter = Mvx.IoCProvider.Resolve<IAgendaFilterCache>().GetAgendaFilterByAgendaType<BusinessPartnerAgendaFilterModel>(FilterAgendaTypeEnum.BusinessPartner);
                filter.BusinessPartnerDuplicateRecordFilterSectionModel.IsActive = true;
                filter.BusinessPartnerDuplicateRecordFilterSectionModel.IsAddressDuplicate = true;
                var rows = await Mvx.IoCProvider.Resolve<IFilterableEntityService<BusinessPartner>>().LoadGridDataAsync(filter, CancellationToken.None);
                var listed = rows.Select(r => r.CompanyName).ToList();
                // The option keeps both partners whose whole address recurs and leaves out the one
                // whose street and city recur only on different partners.
                Assert.Contains("Alfa Servis s.r.o.", listed);
                Assert.Contains("Ióta Servis s.r.o.", listed);
                Assert.DoesNotContain("Théta Sklad s.r.o.", listed);
            }
            finally
            {
                // Deletes both partners on the server; the synchronization then removes them from
                // the phone.
                otherClient.Send(HttpMethod.Delete, "businesspartner/" + unique);
                otherClient.Send(HttpMethod.Delete, "businesspartner/" + twin);
                program.Phone.Synchronize();
            }
        }

        [Fact]
        public async Task TheAdvanceInvoiceSummary_CountsItsItemsOnce_HoweverManyInvoiceItemsDeductIt()
        {
            // Put on the server by the user's other client: an advance invoice in euros, one item with 21 € VAT, and an issued
            // invoice with two items that deduct it.
            var otherClient = new SalesScreens.OtherClient(program.Server.ApiUrl, StartedProgram.Company);
            // Both documents are in euros; the currency's GUID comes from the open session.
            var euro = App.Session.Currencies.Single(c => c.Code == "EUR").Guid;
            var (advance, invoice) = (Guid.NewGuid(), Guid.NewGuid());
            var date = DateTime.Today.ToString("s");
            // The advance has a total of 121 € and one item of 100 € plus 21 € VAT.
            otherClient.Send(HttpMethod.Put, "advanceinvoice", JsonNode.Parse("{\"Guid\":\"" + advance + "\",\"DocumentNumber\":\"ZF900001\",\"Date\":\"" + date + "\",\"AdvanceInvoiceType\":\"IssuedAdvanceInvoice\",\"CurrencyGuid\":\"" + euro
                + "\",\"TotalPriceInForeignCurrency\":121,\"Items\":[{\"Guid\":\"" + Guid.NewGuid() + "\",\"MasterGuid\":\"" + advance + "\",\"Order\":1,\"Text\":\"Záloha\",\"Quantity\":1,\"PriceInForeignCurrency\":100,\"PriceVatInForeignCurrency\":21}]}"));
            // Both invoice items point at the advance through AdvanceInvoiceGuid, so a summary
            // that joined the advance's item to each of them would count its 21 € VAT twice and
            // reach 42.
            otherClient.Send(HttpMethod.Put, "issuedinvoice", JsonNode.Parse("{\"Guid\":\"" + invoice + "\",\"DocumentNumber\":\"FV900001\",\"Date\":\"" + date + "\",\"InvoiceType\":\"IssuedInvoice\",\"CurrencyGuid\":\"" + euro + "\",\"Items\":["
                + string.Join(",", new[] { 1, 2 }.Select(order => "{\"Guid\":\"" + Guid.NewGuid() + "\",\"MasterGuid\":\"" + invoice + "\",\"Order\":" + order + ",\"Text\":\"Odpočet zálohy\",\"Quantity\":1,\"AdvanceInvoiceGuid\":\"" + advance + "\"}")) + "]}"));
            program.OpenCompany();
            program.Phone.Synchronize();
            try
            {
                var filter = Mvx.IoCProvider.Resolve<IAgendaFilterCache>().GetAgendaFilterByAgendaType<AdvanceInvoiceAgendaFilterModel>(FilterAgendaTypeEnum.AdvanceInvoice);
                filter.AmountFromToFilterSectionModel.CurrencyGuid = euro;
                var summary = await Mvx.IoCProvider.Resolve<IDocumentService<AdvanceInvoice>>().ComputeDocumentSummaryForFilter(filter);
                // Summed over all summary rows, the VAT is 21 €: the advance's single item is
                // counted once.
                Assert.Equal(21m, summary.Value.Sum(row => row.TotalPriceVatInForeignCurrency));
            }
            finally
            {
                // The invoice, whose items refer to the advance, is deleted before the advance,
                // and a synchronization then removes both from the phone.
                otherClient.Send(HttpMethod.Delete, "issuedinvoice/" + invoice);
                otherClient.Send(HttpMethod.Delete, "advanceinvoice/" + advance);
                program.Phone.Synchronize();
            }
        }
    }
}
