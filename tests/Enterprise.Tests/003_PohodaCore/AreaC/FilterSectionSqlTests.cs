using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using Pohoda.Core.DataModels;
using Pohoda.Core.Extensions;
using Pohoda.Core.Filters;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels.SearchFilterSections;
using Pohoda.Core.Filters.SectionSqlGenerators;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.SearchedTextFilterSections;
using Pohoda.Core.Filters.SqlGenerators;
using Pohoda.Core.Services.Sql;
using SQLite;
using Xunit;

namespace Enterprise.Tests.PohodaCore.AreaC
{
    public class FilterSectionSqlTests : IDisposable
    {
        private readonly string dbPath = Path.Combine(Path.GetTempPath(), "areaC-" + Guid.NewGuid() + ".db");
        private readonly SQLiteConnection connection;

        public FilterSectionSqlTests()
        {
            // Registered the way the program registers its assembly: by the IoC attributes.
            new[] { typeof(BasicSqlGenerator), typeof(SqlStringEscapeService), typeof(RegistrationNumberSearchedTextFilterSectionSqlGenerator) }
                .RegisterTypesToDependencyContainer();
            // The host's setup loads the messenger plugin; section models publish through it.
            if (!Mvx.IoCProvider.CanResolve<IMvxMessenger>())
            {
                Mvx.IoCProvider.RegisterSingleton<IMvxMessenger>(new MvxMessengerHub());
            }

            connection = new SQLiteConnection(dbPath);
            connection.CreateTable<RegistrationNumber>();
            connection.Insert(new RegistrationNumber { Guid = Guid.NewGuid(), Name = "SN 50% A", ItemTemplateGuid = Guid.NewGuid() });
            connection.Insert(new RegistrationNumber { Guid = Guid.NewGuid(), Name = "SN 500 B", ItemTemplateGuid = Guid.NewGuid() });
        }

        public void Dispose()
        {
            connection.Dispose();
            File.Delete(dbPath);
        }

        private AgendaFilterSqlGeneratorResult ApplySearch(string searchedText)
        {
            var generator = Mvx.IoCProvider.Resolve<IFilterSectionSqlGenerator<RegistrationNumberSearchedTextFilterSectionModel>>();
            var sectionParams = new RegistrationNumberTransferSectionSqlGeneratorParams<RegistrationNumberSearchedTextFilterSectionModel>
            {
                FilterSectionModel = new RegistrationNumberSearchedTextFilterSectionModel { SearchedText = searchedText },
                EntityTableInfo = new FilterQueryTableInfo(connection.GetMapping<RegistrationNumber>().TableName),
                EntityType = typeof(RegistrationNumber)
            };

            var agendaResult = new AgendaFilterSqlGeneratorResult();
            generator.GenerateSql(sectionParams).MergeFilterSectionResultToAgendaSqlResult(agendaResult);
            return agendaResult;
        }

        [Fact]
        public void RegistrationNumberSearchMatchesAPercentSignLiterallyOnTheDatabase()
        {
            var result = ApplySearch("50%");

            var where = Assert.Single(result.WhereSqlPartList);
            Assert.Equal("((rn.Name LIKE @RegistrationNumberSearchedText_NormalizedSearchedText ESCAPE '-'))", where.Condition);
            Assert.Equal(" AND ", where.Operator);
            var parameter = Assert.IsType<SqlQueryParameter<string>>(Assert.Single(result.SqlQueryParameters));
            Assert.Equal("@RegistrationNumberSearchedText_NormalizedSearchedText", parameter.Name);
            Assert.Equal("%50-%%", parameter.Value);

            var command = connection.CreateCommand("SELECT rn.* FROM RegistrationNumber AS rn WHERE (" + where.Condition + ")");
            foreach (var queryParameter in result.SqlQueryParameters)
            {
                command.Bind(queryParameter.Name, queryParameter.Value);
            }

            var found = command.ExecuteQuery<RegistrationNumber>();
            Assert.Equal(new[] { "SN 50% A" }, found.Select(r => r.Name));
        }

        [Fact]
        public void ABlankSearchAddsNoCondition()
        {
            var result = ApplySearch("   ");

            Assert.Empty(result.WhereSqlPartList);
            Assert.Empty(result.SqlQueryParameters);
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
            var token = Mvx.IoCProvider.Resolve<IMvxMessenger>().Subscribe<RecomputeDocumentSummaryMessage>(m => senders.Add(m.Sender));

            section.IsActive = true;
            Assert.Empty(senders);

            section.SearchedText = "A1";
            Assert.Same(section, Assert.Single(senders));
            token.Dispose();
        }
    }
}
