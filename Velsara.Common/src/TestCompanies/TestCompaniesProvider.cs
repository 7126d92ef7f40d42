/*
 * Turns a company identity into a licence verification result without any outside lookup.
 * IsTestCompany checks the identity against the Companies list that each derived class supplies
 * and wraps the outcome in a CommonOperationResult. GetLicenceVerificationStatusForDemo and
 * GetLicenceVerificationStatusForBeta never read Companies; they map literal IC and PhCustomerId
 * pairs to fixed statuses. Licence dates are built from DateTime.Now or from the company's
 * DecisiveYear, so the results depend on the clock and on that year.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velsara.Common.Licencing.Enums;
using Velsara.Common.Licencing.Models;
using Velsara.Common.Util;

namespace Velsara.Common.TestCompanies
{
    /// <summary>
    /// Base class for the environment-specific providers. Derived classes only override Companies,
    /// and all of them share the three methods here.
    /// </summary>
    public abstract class TestCompaniesProvider : ITestCompaniesProvider
    {
        /// <summary>
        /// Read once per IsTestCompany call. Every derived class in this folder builds a new list
        /// on each read.
        /// </summary>
        internal abstract List<ICompanyIdentity> Companies { get; }

        /// <summary>
        /// Returns IsOk true with a valid Pro licence when any Companies entry matches on
        /// PhCustomerId, DIC and IC. Otherwise it returns IsOk false with an error status. Value is
        /// set in both cases, so callers must test IsOk. testCompany must be non-null, because both
        /// paths read its DecisiveYear.
        /// </summary>
        public CommonOperationResult<LicenceVerificationStatus> IsTestCompany(TestCompany testCompany)
        {
            if (Companies.Any(x => x.AreCompanyIdentitiesEqual(testCompany)))
            {
                // Both validity dates are 31 December of the next year: a call made in year N
                // gives 31 December of N+1 for both ValidFrom and ValidUntil, with 1 transaction
                // and 5 messages.
                return CommonOperationResult.OkWithValue(LicenceVerificationStatus.Success(
                    licenceInfoStatus: LicenceInfoStatusEnum.LicenceValid,
                    decisiveYear: testCompany.DecisiveYear,
                    licenceValidFrom: new DateTime(DateTime.Now.Year +1, 12, 31),
                    licenceValidUntil: new DateTime(DateTime.Now.Year + 1, 12, 31),
                    version: MphVariantEnum.Pro,
                    licenceTransactions: 1,
                    messages: 5,
                    licenceOrigin: LicenceOriginEnum.Standalone,
                    actualServicePackages: null));
            }

            // The message is string.Empty rather than null, and Value still carries an error
            // status built from DecisiveYear with LicenceInfoStatusEnum.None.
            return CommonOperationResult.ErrorWithValue(string.Empty, LicenceVerificationStatus.Error(testCompany.DecisiveYear, LicenceInfoStatusEnum.None));
        }

        /// <summary>
        /// Returns the same Pro licence, with both dates on 31 December of DecisiveYear, for
        /// exactly four IC and PhCustomerId pairs. Every other identity gets LicenceNotFound.
        /// </summary>
        public LicenceVerificationStatus GetLicenceVerificationStatusForDemo(TestCompany testCompany)
        {
            // The success object is built before the switch runs. A DecisiveYear outside 1 to 9999
            // therefore makes the DateTime constructor throw, even for companies that would have
            // received LicenceNotFound.
            var licenceVerificationStatus = LicenceVerificationStatus.Success(
                licenceInfoStatus: LicenceInfoStatusEnum.LicenceValid,
                decisiveYear: testCompany.DecisiveYear,
                licenceValidFrom: new DateTime(testCompany.DecisiveYear, 12, 31),
                licenceValidUntil: new DateTime(testCompany.DecisiveYear, 12, 31),
                version: MphVariantEnum.Pro,
                licenceTransactions: 2,
                messages: 11,
                licenceOrigin: LicenceOriginEnum.Standalone,
                actualServicePackages: null);

            // A case applies only when both the IC literal and its when guard hold. For example,
            // IC 12345678 with PhCustomerId 888888 fails the guard and falls to default. All four
            // labels share one body, so a new pair can be added as another label.
            switch (testCompany.IC)
            {
                case "12345678" when testCompany.PhCustomerId == "999999":
                case "87654321" when testCompany.PhCustomerId == "888888":
                case "36255789" when testCompany.PhCustomerId == "999999":
                case "36255984" when testCompany.PhCustomerId == "777777":
                    return licenceVerificationStatus;
                default:
                    // Also taken when IC is null, because a null string matches none of the
                    // constant cases.
                    return LicenceVerificationStatus.Error(testCompany.DecisiveYear, LicenceInfoStatusEnum.LicenceNotFound);
            }
        }

        /// <summary>
        /// Tests a fixed sequence of IC and PhCustomerId pairs, and the first match wins. Each
        /// matched pair gets its own hand-built status. Any unmatched identity, including one with
        /// a null IC, falls through to a valid licence with no variant, zero counts and origin
        /// None.
        /// </summary>
        public LicenceVerificationStatus GetLicenceVerificationStatusForBeta(TestCompany testCompany)
        {
            // Defaults shared by several branches and by the final fallback: no variant, zero
            // transactions and messages, and no origin.
            var version = MphVariantEnum.None;
            int transactions = 0, messages = 0;
            var origin = LicenceOriginEnum.None;

            // Both validity dates are 31 December of the current year, with a Pro variant, 2
            // transactions and 11 messages.
            if (testCompany.IC == "00000000" && testCompany.PhCustomerId == "449485")
            {
                return LicenceVerificationStatus.Success(
                    licenceInfoStatus: LicenceInfoStatusEnum.LicenceValid,
                    decisiveYear: testCompany.DecisiveYear,
                    licenceValidFrom: new DateTime(DateTime.Now.Year, 12, 31),
                    licenceValidUntil: new DateTime(DateTime.Now.Year, 12, 31),
                    version: MphVariantEnum.Pro,
                    licenceTransactions: 2,
                    messages: 11,
                    licenceOrigin: LicenceOriginEnum.Standalone,
                    actualServicePackages: null);
            }

            // Matches only an empty PhCustomerId. A null PhCustomerId is not equal to
            // string.Empty, so it falls through to later checks. Messages is passed as null here.
            if (testCompany.IC == "06522912" && testCompany.PhCustomerId == string.Empty)
            {
                return LicenceVerificationStatus.Success(
                    licenceInfoStatus: LicenceInfoStatusEnum.LicenceValid,
                    decisiveYear: testCompany.DecisiveYear,
                    licenceValidFrom: new DateTime(DateTime.Now.Year, 12, 31),
                    licenceValidUntil: new DateTime(DateTime.Now.Year, 12, 31),
                    version: MphVariantEnum.Mic,
                    licenceTransactions: 1,
                    messages: default(int?),
                    licenceOrigin: LicenceOriginEnum.Standalone,
                    actualServicePackages: null);
            }

            // Basic variant with 1 transaction and 2 messages, valid until 31 December of the
            // current year.
            if (testCompany.IC == "41414242" && testCompany.PhCustomerId == "434819")
            {
                return LicenceVerificationStatus.Success(
                    licenceInfoStatus: LicenceInfoStatusEnum.LicenceValid,
                    decisiveYear: testCompany.DecisiveYear,
                    licenceValidFrom: new DateTime(DateTime.Now.Year, 12, 31),
                    licenceValidUntil: new DateTime(DateTime.Now.Year, 12, 31),
                    version: MphVariantEnum.Basic,
                    licenceTransactions: 1,
                    messages: 2,
                    licenceOrigin: LicenceOriginEnum.Standalone,
                    actualServicePackages: null);
            }

            // This IC literal has nine characters. ValidFrom is hard-coded, ValidUntil follows the
            // current year, and the variant and counts stay None and zero.
            if (testCompany.IC == "000000002" && testCompany.PhCustomerId == "811174")
            {
                return LicenceVerificationStatus.Success(
                    licenceInfoStatus: LicenceInfoStatusEnum.LicenceValid,
                    decisiveYear: testCompany.DecisiveYear,
                    licenceValidFrom: new DateTime(2021, 1, 31),
                    licenceValidUntil: new DateTime(DateTime.Now.Year, 12, 31),
                    version: MphVariantEnum.None,
                    licenceTransactions: transactions,
                    messages: messages,
                    licenceOrigin: LicenceOriginEnum.Standalone,
                    actualServicePackages: null);
            }

            // number one for company with IC
            if (testCompany.IC == "11111111" && testCompany.PhCustomerId == "111111")
            {
                // ValidUntil is one month after 31 December of the current year, which AddMonths
                // turns into 31 January of the next year. The variant and counts keep their empty
                // defaults.
                return LicenceVerificationStatus.Success(
                    licenceInfoStatus: LicenceInfoStatusEnum.LicenceValid,
                    decisiveYear: testCompany.DecisiveYear,
                    licenceValidFrom: new DateTime(DateTime.Now.Year, 12, 31),
                    licenceValidUntil: new DateTime(DateTime.Now.Year, 12, 31).AddMonths(1),
                    version: version,
                    licenceTransactions: transactions,
                    messages: messages,
                    licenceOrigin: LicenceOriginEnum.Standalone,
                    actualServicePackages: null);
            }

            // number two for company with IC
            if (testCompany.IC == "44444444" && testCompany.PhCustomerId == "444444")
            {
                // The expired case is built through Success with
                // LicenceInfoStatusEnum.LicenceExpired, and both dates use this one hard-coded
                // value.
                DateTime licenceValidUntilDate = new DateTime(2015, 1, 31);
                return LicenceVerificationStatus.Success(
                    licenceInfoStatus: LicenceInfoStatusEnum.LicenceExpired,
                    decisiveYear: testCompany.DecisiveYear,
                    licenceValidFrom: licenceValidUntilDate,
                    licenceValidUntil: licenceValidUntilDate,
                    version: version,
                    licenceTransactions: transactions,
                    messages: messages,
                    licenceOrigin: LicenceOriginEnum.Standalone,
                    actualServicePackages: null);
            }

            // number one, IC, without licence
            if (testCompany.IC == "33333333" && testCompany.PhCustomerId == "333333")
            {
                // These three pairs return error statuses rather than a licence: LicenceNotFound
                // here, then CustomerNotFound and IcoInvalid.
                return LicenceVerificationStatus.Error(testCompany.DecisiveYear, LicenceInfoStatusEnum.LicenceNotFound);
            }

            if (testCompany.IC == "22222222" && testCompany.PhCustomerId == "222222")
            {
                return LicenceVerificationStatus.Error(testCompany.DecisiveYear, LicenceInfoStatusEnum.CustomerNotFound);
            }

            if (testCompany.IC == "66666666" && testCompany.PhCustomerId == "666666")
            {
                return LicenceVerificationStatus.Error(testCompany.DecisiveYear, LicenceInfoStatusEnum.IcoInvalid);
            }

            // other combinations or one company
            DateTime licenceValidFromDate = new DateTime(DateTime.Now.Year, 12, 31);
            // Fallback for every other pair: valid from 31 December of the current year until one
            // month later, that is 31 January of the next year.
            LicenceInfoStatusEnum licenceInfoStatus = LicenceInfoStatusEnum.LicenceValid;

            return LicenceVerificationStatus.Success(
                licenceInfoStatus: licenceInfoStatus,
                decisiveYear: testCompany.DecisiveYear,
                licenceValidFrom: licenceValidFromDate,
                licenceValidUntil: licenceValidFromDate.AddMonths(1),
                version: version,
                licenceTransactions: transactions,
                messages: messages,
                licenceOrigin: origin,
                actualServicePackages: null);
        }
    }
}
