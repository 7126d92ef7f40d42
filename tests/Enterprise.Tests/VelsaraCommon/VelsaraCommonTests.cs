/*
 * Checks helpers of the common library. It covers document-type predicates, home currency per
 * environment, enum display texts and enum conversion by number. It also covers Czech plural
 * forms, test-company registration and lookup, the assembly scan, change detection between lists,
 * string helpers, the EET period, SQL rewriting for dropped columns and e-mail lists. The two
 * nested types feed the attribute test and the scan test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velsara.Common;
using Velsara.Common.Attributes;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using Velsara.Common.Licencing.Enums;
using Velsara.Common.Migration;
using Velsara.Common.Resources;
using Velsara.Common.Services;
using Velsara.Common.TestCompanies;
using Velsara.Common.Util;
using Velsara.DependencyInjection;
using Xunit;

namespace Enterprise.Tests.VelsaraCommon
{
    public class VelsaraCommonTests
    {
        /// <summary>
        /// Pro carries a localized description pointing to a resource key; Plain has none, so it
        /// shows the fallback to the member name.
        /// </summary>
        enum Described
        {
            [LocalizedDescription("MphPro", typeof(Strings))]
            Pro,
            Plain
        }

        /// <summary>
        /// Records transient registrations only and ignores singletons, so the scan test sees only
        /// transient types.
        /// </summary>
        class Registrar : IStwDependencyRegistrar
        {
            public readonly List<Type> Transients = new List<Type>();
            public void AddTransient(Type implementationType) => Transients.Add(implementationType);
            public void AddSingleton(Type implementationType) { }
        }

        [Fact]
        public void IssuedInvoiceTypes_IncludeTheCorrectiveOnes_AndRefundsCountPartialOnes()
        {
            Assert.True(DocumentTypeEnum.IssuedInvoiceCreditNote.IsAnyIssuedInvoiceType());
            Assert.True(DocumentTypeEnum.IssuedInvoiceDebitNote.IsAnyIssuedInvoiceCorrectiveDocumentType());
            Assert.False(DocumentTypeEnum.IssuedInvoice.IsAnyIssuedInvoiceCorrectiveDocumentType());
            Assert.False(DocumentTypeEnum.SaleVoucher.IsAnyIssuedInvoiceType());

            // A partial refund also counts as a refunded sale voucher, while None does not.
            Assert.True(RefundDocumentTypeEnum.PartiallyRefundedDocument.IsSaleVoucherRefunded());
            Assert.False(RefundDocumentTypeEnum.None.IsSaleVoucherRefunded());
        }

        [Fact]
        public void HomeCurrency_FollowsTheCountryOfAnyEnvironment()
        {
            Assert.Equal(Strings.CurrencyKc, CultureUtil.GetHomeCurrencyShortCut(StwApplicationEnvironmentEnum.TestCz));
            Assert.Equal(Strings.CurrencyKc, CultureUtil.GetHomeCurrencyShortCut(StwApplicationEnvironmentEnum.Development));
            Assert.Equal("EUR", CultureUtil.GetHomeCurrencyShortCut(StwApplicationEnvironmentEnum.BetaSk));
            // The None environment has no country, so asking for its currency throws.
            Assert.Throws<Exception>(() => CultureUtil.GetHomeCurrencyShortCut(StwApplicationEnvironmentEnum.None));
        }

        [Fact]
        public void EnumTexts_ComeFromTheEmbeddedResources_OrFallBackToTheName()
        {
            // The None variant's display name comes from the resources, not from the member name.
            Assert.Equal(Strings.MphStart, MphVariantEnum.None.GetDisplayName());
            Assert.NotEqual("None", MphVariantEnum.None.GetDisplayName());
            Assert.Equal(Strings.MphPro, Described.Pro.GetLocalizedDescription());
            Assert.Equal("Plain", Described.Plain.GetLocalizedDescription());
            Assert.Contains("{0}", Strings.PeriodSale);
        }

        [Fact]
        public void TryConvertToEnum_MatchesByNumber_AndKeepsTheDefaultOtherwise()
        {
            // (DayOfWeek)2 is Tuesday; conversion by the underlying number picks the member with
            // value 2, expected to be Batch.
            Assert.True(((DayOfWeek)2).TryConvertToEnum(RegistrationNumberEnum.None, out RegistrationNumberEnum converted));
            Assert.Equal(RegistrationNumberEnum.Batch, converted);

            // Friday has value 5, which has no matching member, so the call returns false and
            // keeps the given default.
            Assert.False(DayOfWeek.Friday.TryConvertToEnum(RegistrationNumberEnum.None, out RegistrationNumberEnum fallback));
            Assert.Equal(RegistrationNumberEnum.None, fallback);
        }

        [Fact]
        public void WordForms_FollowTheCzechPluralRule()
        {
            // Czech plural forms: 1 gives the "one" form, 4 falls in 2 to 4 and gives "few", and 0
            // gives "many", as 5 and above do.
            Assert.Equal("one", 1.GetCorrectWordFormByCount("many", "few", "one"));
            Assert.Equal("few", 4.GetCorrectWordFormByCount("many", "few", "one"));
            Assert.Equal("many", 0.GetCorrectWordFormByCount("many", "few", "one"));

            // Even with the invariant culture, the year word for 1 and for 2 must differ.
            var inflection = new InflectionService(System.Globalization.CultureInfo.InvariantCulture);
            Assert.NotNull(inflection.GetInflectedYearWord(1));
            Assert.NotEqual(inflection.GetInflectedYearWord(1), inflection.GetInflectedYearWord(2));
        }

        [Fact]
        public void TestCompanies_AreRegisteredByLocale_AndRecogniseOnlyListedCompanies()
        {
            TestCompanyProviderInitialization.RegisterTypesToDependencyInjectionContainer(StwApplicationLocaleEnum.Czech);
            var provider = StwDependencyContainerProvider.Container.Resolve<ITestCompaniesProvider>();

            // The two companies share the customer id, IC and year and differ only in DIC, so
            // recognition depends on the DIC too.
            var listed = provider.IsTestCompany(new TestCompany { PhCustomerId = "888888", IC = "98765432", DIC = "CZ1212121218", DecisiveYear = 2024 });
            Assert.True(listed.IsOk);
            Assert.Equal(LicenceInfoStatusEnum.LicenceValid, listed.Value.Status);

            var other = provider.IsTestCompany(new TestCompany { PhCustomerId = "888888", IC = "98765432", DIC = "CZ00000000", DecisiveYear = 2024 });
            Assert.False(other.IsOk);
            // An unlisted company is not ok, yet the result still carries the year with status
            // None.
            Assert.Equal(LicenceInfoStatusEnum.None, other.Value.Status);
            Assert.Equal(2024, other.Value.Year);

            // Registering for the English locale throws, so only the locale registered above has a
            // test-company list.
            Assert.Throws<Exception>(() => TestCompanyProviderInitialization.RegisterTypesToDependencyInjectionContainer(StwApplicationLocaleEnum.English));
        }

        [Fact]
        public void AssemblyScan_RegistersTheTestCompanyListOfTheEnvironmentOnly()
        {
            var registrar = new Registrar();
            // Scanning the assembly of the marker for the BetaSk environment must register exactly
            // one transient type.
            registrar.RegisterServicesFromAssembliesOfTypes(StwApplicationEnvironmentEnum.BetaSk, typeof(IVelsaraCommonAssemblyMarker));

            Assert.Equal(new[] { "SkBetaTestCompaniesProvider" }, registrar.Transients.Select(t => t.Name));
        }

        [Fact]
        public void DetermineChangesFrom_SplitsNewUpdatedAndRemovedItems()
        {
            // The key is the first character. a1 exists only in the current list, so it is new. b2
            // and b1 share 'b', so it is updated with b2 as current. c1 exists only in the
            // previous list, so it is removed.
            var changes = new[] { "a1", "b2" }.DetermineChangesFrom(new[] { "b1", "c1" }, s => s[0]);

            Assert.Equal(new[] { "a1" }, changes.NewItems);
            Assert.Equal("b2", Assert.Single(changes.UpdatedItems).Current);
            Assert.Equal(new[] { "c1" }, changes.RemovedItems);
        }

        [Fact]
        public void StringHelpers_StripAccentsAndSpaces_AndKeepNull()
        {
            // Accents are stripped and all white space is removed, as shown on an IBAN. Null stays
            // null, white space alone becomes null, search text is lowercased without accents, and
            // / and : are replaced by the given text.
            Assert.Equal("Zlutoucky kun", "Žluťoučký kůň".RemoveDiacritics());
            Assert.Equal("CZ6508000000192000145399", "CZ65 0800 0000 1920 0014 5399".RemoveWhiteSpaces());
            Assert.Null(((string)null).RemoveWhiteSpaces());
            Assert.Null("  ".NullIfWhiteSpace());
            Assert.Equal("celkova cena", "Celková Cena".NormalizeForSearch());
            Assert.Equal("FV_2023_1", "FV/2023:1".ReplaceInvalidPathCharacters("_"));
        }

        [Fact]
        public void EetPeriod_EndsWithTheYear2022()
        {
            // The last minute of 2022 falls inside the period, and the first moment of 2023 falls
            // outside.
            Assert.True(new DateTime(2022, 12, 31, 23, 59, 0).IsDateTimeInEetValidityPeriod());
            Assert.False(new DateTime(2023, 1, 1).IsDateTimeInEetValidityPeriod());
        }

        [Fact]
        public void DroppingColumns_RewritesTheTableDefinition_AndQuotesKeywordColumns()
        {
            var sql = new SqlModificationService();
            // Column definitions are separated by " ,\n", and the last one ends with " )".
            var create = "CREATE TABLE \"Item\"(\n\"Id\" varchar(36) primary key not null ,\n\"Price\" decimal(10, 2) ,\n\"Order\" integer ,\n\"Note\" varchar )";

            // Removing Price and Note leaves Order as the last column, so its separator turns into
            // the closing " )".
            Assert.Equal("CREATE TABLE \"Item\"(\n\"Id\" varchar(36) primary key not null ,\n\"Order\" integer )",
                sql.RemoveColumnsFromCreateTableSql(create, new[] { "Price", "Note" }));
            // Order is a SQL keyword and gets quoted wherever it stands as a column. Total and the
            // words of the CAST stay unquoted.
            Assert.Equal("INSERT INTO Item(Id, \"Order\") SELECT Id, \"Order\" FROM Item_tmp",
                sql.EscapeReservedKeywords("INSERT INTO Item(Id, Order) SELECT Id, Order FROM Item_tmp"));
            Assert.Equal("INSERT INTO Item(Id, Total) SELECT Id, CAST(Total AS integer) FROM Item_tmp",
                sql.EscapeReservedKeywords("INSERT INTO Item(Id, Total) SELECT Id, CAST(Total AS integer) FROM Item_tmp"));
        }

        [Fact]
        public void EmailLists_AreValidatedAddressByAddress_AndShownAsFirstAndCount()
        {
            var service = new EmailValidationService();

            Assert.True(service.IsEmailListValid("a@firma.cz; b@firma.sk"));
            // An address without a dot after the at sign makes the whole list invalid.
            Assert.False(service.IsEmailListValid("a@firma.cz; b@firma"));
            // A comma-separated list becomes valid once its commas are replaced by semicolons.
            Assert.True(service.IsEmailListValid(service.ReplaceCommaSeparatorToSemicolon("a@firma.cz,b@firma.cz")));

            // A trailing semicolon leaves one address, which is shown alone. Three addresses give
            // the first one plus 2 others through the "few" format.
            Assert.Equal("a@firma.cz", "a@firma.cz;".SplitEmailsSeparatedWithSemicolon().FormatForDisplayAsFirstAndCountOfOthers());
            Assert.Equal(string.Format(Strings.ValueAndCountOfOthersForFew, "a@x.cz", 2), "a@x.cz;b@x.cz;c@x.cz".SplitEmailsSeparatedWithSemicolon().FormatForDisplayAsFirstAndCountOfOthers());
        }
    }
}
