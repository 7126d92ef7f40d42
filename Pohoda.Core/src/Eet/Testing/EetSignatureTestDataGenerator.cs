/*
 * Builds test records of sales as TaxPayerSignatureCodeItems objects and hands them out lazily
 * through CreateTestData. A fixed list of literal rows comes first, and each one goes through
 * CreateTestDataRow, which parses its sale time string with DateTimeOffset.Parse. Random rows
 * follow. GenerateRandomTestDataRow builds them from small helpers that all draw from one shared
 * Random instance. Each random row picks its date first and then turns it into text with the
 * ToXmlString extension, so it takes the same string-to-DateTimeOffset path as the fixed rows.
 * Because every sequence is an iterator, each new enumeration repeats the fixed rows exactly but
 * yields fresh random rows.
 */
using Velsara.Eet.Models;
using Velsara.Eet.Util.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pohoda.Core.Eet.Testing
{
    /// <summary>
    /// Holds no data besides the Random instance and three character pools. Every row is made on
    /// demand when a caller enumerates CreateTestData, so building an instance is cheap, and the
    /// rows cost nothing until they are read.
    /// </summary>
    public class EetSignatureTestDataGenerator
    {
        /// <summary>
        /// Pool for GetRandomChar, which only GenerateRandomCashRegisterId uses. It holds 62
        /// characters: 26 lower/upper case letter pairs followed by 10 digits. Each index is
        /// equally likely, so the interleaved order of the letters does not change the odds. A
        /// lower case letter, an upper case letter or a digit comes up with chances of 26/62, 26/62
        /// and 10/62.
        /// </summary>
        private const string Chars = "aAbBcCdDeEfFgGhHiIjJkKlLmMnNoOpPqQrRsStTuUvVwWxXyYzZ0123456789";
        /// <summary>
        /// Pool of 26 letters for the single letter in a generated document number. With the
        /// two-digit year before it and five digits after it, the result has the same
        /// eight-character shape as most fixed rows, for example a year, then "A", then five
        /// digits.
        /// </summary>
        private const string UpperCaseChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        /// <summary>
        /// Pool of 10 digits. It is shared by the eight-digit tax identification number and the
        /// five-digit tail of the document number. Because digits are picked as characters and not
        /// formatted from a number, leading zeros such as "00417" can occur and are kept.
        /// </summary>
        private const string DigitChars = "0123456789";

        /// <summary>
        /// One Random shared by every generator helper. Its state moves forward with each draw, so
        /// the order in which the helpers are called fixes which value each field receives.
        /// Reordering calls changes every later row even with the same seed.
        /// </summary>
        private readonly Random random;

        /// <summary>
        /// Creates the shared random source. No other setup is needed before CreateTestData is
        /// enumerated.
        /// </summary>
        public EetSignatureTestDataGenerator() 
        {
            // Uses the parameterless Random constructor, so the seed comes from the environment
            // and not from the caller. Random rows therefore differ from run to run. Assertions
            // that need exact, repeatable input can only rely on the fixed rows.
            random = new Random();
        }

        /// <summary>
        /// Public entry point. As an iterator it runs nothing when called; rows are built one by
        /// one as the caller enumerates. The fixed rows always precede the random ones. Nothing is
        /// cached: enumerating the same result twice rebuilds the fixed rows identically but draws
        /// new random rows, because the shared Random keeps advancing. A test that must see the
        /// same random rows twice should materialise the sequence once, for example with ToList.
        /// </summary>
        public IEnumerable<TaxPayerSignatureCodeItems> CreateTestData()
        {
            // Fixed rows first. Their parsing happens here, row by row, so a malformed literal
            // would throw a FormatException only when enumeration reaches that row.
            foreach (TaxPayerSignatureCodeItems row in GetStaticTestDataRows())
                yield return row;

            // Random rows follow once every fixed row has been yielded. A caller that stops early,
            // for example with Take, never triggers the random draws for the rows it skips.
            foreach (TaxPayerSignatureCodeItems row in GenerateDynamicTestDataRows())
                yield return row;
        }

        /// <summary>
        /// Literal rows that all share the same tax identification number, premises id 11 and cash
        /// register text, and differ in document number, amount and sale time. Their document
        /// numbers rise from row to row, their amounts are whole numbers, and every sale time
        /// carries seven fractional second digits and an explicit UTC offset. Seven digits match
        /// DateTimeOffset's 100-nanosecond tick, so DateTimeOffset.Parse keeps the full precision
        /// of each string.
        /// </summary>
        private IEnumerable<TaxPayerSignatureCodeItems> GetStaticTestDataRows()
        {
            // The first two rows use a ten-character document number with a letter in the middle.
            // The rows after them switch to the eight-character form, two digits, one letter, five
            // digits, that GenerateRandomDocumentNumber also produces, so both shapes are covered.
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "17P1101033", 7.00m, "2017-09-21T16:00:06.7920000+02:00");
            // The only fixed row with a zero amount. It keeps the zero edge case in the data,
            // which the random amount bands reach only by a draw of exactly 0.0.
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "17P1200178", 0.00m, "2017-11-09T18:21:57.0310000+02:00");
            // From here on the document numbers follow the shorter form and skip values, for
            // example 00002 is followed by 00004. The gaps are in the data itself; nothing in this
            // class requires the numbers to be consecutive.
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00001", 972.00m, "2019-01-03T08:05:13.9711950+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00002", 585.00m, "2019-01-03T09:24:00.5597090+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00004", 220.00m, "2019-01-03T09:53:28.0643300+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00005", 694.00m, "2019-01-03T10:07:52.0592310+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00012", 530.00m, "2019-01-07T10:05:57.7589240+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00014", 870.00m, "2019-01-07T11:03:35.9454050+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00018", 840.00m, "2019-01-08T08:26:32.8027570+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00020", 361.00m, "2019-01-08T09:09:37.9760740+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00021", 393.00m, "2019-01-08T10:02:15.2892140+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00023", 418.00m, "2019-01-08T11:28:33.1990840+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00024", 628.00m, "2019-01-08T11:46:31.8311810+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00025", 144.00m, "2019-01-08T12:04:12.4501640+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00026", 959.00m, "2019-01-08T12:52:00.1182070+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00028", 497.00m, "2019-01-08T14:25:17.4263090+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00029", 697.00m, "2019-01-09T07:53:38.0394610+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00030", 988.00m, "2019-01-09T08:31:33.6628920+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00032", 745.00m, "2019-01-09T08:53:55.8268980+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00034", 252.00m, "2019-01-09T09:51:52.1260640+01:00");
            // Same amount as the row before it. Rows with equal amounts, and later rows that
            // repeat other earlier amounts, still differ in document number and sale time, so no
            // two fixed rows are identical.
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00036", 252.00m, "2019-01-09T10:36:24.0308020+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00039", 663.00m, "2019-01-10T09:12:39.5918950+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00040", 594.00m, "2019-01-10T09:25:03.5679210+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00041", 617.00m, "2019-01-10T09:43:14.5113290+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00043", 848.00m, "2019-01-10T11:50:07.7926110+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00044", 781.00m, "2019-01-10T13:01:06.0497570+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00046", 805.00m, "2019-01-11T08:21:59.9446540+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00052", 994.00m, "2019-01-11T10:30:59.3302980+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00053", 696.00m, "2019-01-11T10:43:27.9166090+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00057", 515.00m, "2019-01-16T09:06:26.6989710+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00058", 499.00m, "2019-01-16T09:25:14.0002580+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00059", 828.00m, "2019-01-16T09:46:43.0907290+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00064", 303.00m, "2019-01-16T11:12:28.4571700+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00067", 502.00m, "2019-01-16T21:23:05.3584430+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00072", 810.00m, "2019-01-17T09:35:46.2273490+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00073", 502.00m, "2019-01-17T10:02:05.1848690+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00076", 461.00m, "2019-01-17T11:43:47.3740340+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00077", 499.00m, "2019-01-17T12:17:25.3260120+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00078", 386.00m, "2019-01-17T13:04:33.4517070+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00082", 745.00m, "2019-01-21T09:49:51.6607770+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00083", 502.00m, "2019-01-21T10:05:13.5312340+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00088", 406.00m, "2019-01-22T11:15:56.4689170+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00090", 559.00m, "2019-01-22T11:54:53.4731940+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00093", 693.00m, "2019-01-23T09:12:18.4217490+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00096", 363.00m, "2019-01-23T11:18:22.8870950+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00097", 879.00m, "2019-01-23T11:37:40.8857040+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00099", 290.00m, "2019-01-24T10:23:26.0897340+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00100", 905.00m, "2019-01-24T10:57:28.5857200+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00103", 581.00m, "2019-01-24T13:13:05.8221780+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00104", 696.00m, "2019-01-24T13:41:43.2178010+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00105", 598.00m, "2019-01-24T14:56:32.4444180+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00107", 422.00m, "2019-01-25T08:52:01.2091990+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00111", 754.00m, "2019-01-25T10:22:59.5473610+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00113", 176.00m, "2019-01-25T10:48:28.0116430+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00114", 696.00m, "2019-01-28T08:41:34.3980270+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00115", 681.00m, "2019-01-28T09:05:56.1046900+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00117", 569.00m, "2019-01-28T10:43:49.6310540+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00122", 207.00m, "2019-01-29T09:28:02.4736240+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00124", 556.00m, "2019-01-29T10:08:28.7619090+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00125", 976.00m, "2019-01-29T10:20:32.2561180+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00127", 581.00m, "2019-01-29T11:08:43.7945670+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00135", 947.00m, "2019-01-30T11:29:38.8053340+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00136", 975.00m, "2019-01-30T11:57:16.8560560+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00139", 485.00m, "2019-01-31T12:21:20.6292720+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00143", 781.00m, "2019-02-04T09:26:37.9473900+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00148", 770.00m, "2019-02-04T10:18:57.5623090+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00151", 960.00m, "2019-02-05T08:44:50.9716370+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00153", 451.00m, "2019-02-05T11:26:09.0687050+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00155", 789.00m, "2019-02-05T14:07:07.6715170+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00158", 781.00m, "2019-02-06T08:38:23.8525150+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00159", 808.00m, "2019-02-06T08:49:05.0430630+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00164", 418.00m, "2019-02-20T10:03:51.3250820+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00165", 773.00m, "2019-02-20T10:25:28.1259040+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00166", 781.00m, "2019-02-20T11:26:22.2075100+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00172", 273.00m, "2019-02-21T10:16:12.8779360+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00174", 594.00m, "2019-02-21T11:32:41.1255320+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00175", 781.00m, "2019-02-21T11:48:32.0506040+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00176", 692.00m, "2019-02-21T12:19:47.4200540+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00184", 389.00m, "2019-02-22T10:46:24.3113010+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00185", 278.00m, "2019-02-22T10:47:14.4554190+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00193", 307.00m, "2019-02-25T12:16:25.2094190+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00194", 910.00m, "2019-02-26T08:47:20.9150610+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00195", 819.00m, "2019-02-26T09:48:14.6487440+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00196", 265.00m, "2019-02-26T09:53:32.5625680+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00198", 479.00m, "2019-02-26T11:12:36.6789540+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00199", 353.00m, "2019-02-26T12:23:57.7472080+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00201", 502.00m, "2019-02-26T14:35:23.3850650+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00207", 856.00m, "2019-02-27T10:24:32.9498710+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00213", 887.00m, "2019-02-28T09:28:29.1094980+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00215", 836.00m, "2019-02-28T10:28:46.8760600+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00221", 803.00m, "2019-03-04T08:55:36.0290300+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00225", 735.00m, "2019-03-04T12:32:11.2460320+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00227", 633.00m, "2019-03-04T15:49:58.7977490+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00228", 962.00m, "2019-03-05T08:26:31.6635120+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00231", 933.00m, "2019-03-05T09:37:03.5537780+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00233", 864.00m, "2019-03-05T10:37:42.1427820+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00237", 303.00m, "2019-03-05T16:30:21.1097390+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00241", 307.00m, "2019-03-06T08:57:07.1637170+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00246", 486.00m, "2019-03-06T11:35:49.3048060+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00248", 696.00m, "2019-03-06T12:25:48.1490430+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00249", 916.00m, "2019-03-06T12:40:39.1571250+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00251", 628.00m, "2019-03-07T09:05:57.2043520+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00252", 934.00m, "2019-03-07T09:42:11.1589410+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00258", 211.00m, "2019-03-07T12:53:16.9502890+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00260", 278.00m, "2019-03-07T15:09:16.7186190+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00265", 908.00m, "2019-03-08T09:19:57.4534150+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00269", 579.00m, "2019-03-08T11:24:47.4008060+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00272", 670.00m, "2019-03-11T10:07:46.6268110+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00273", 955.00m, "2019-03-11T10:59:59.8918730+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00275", 846.00m, "2019-03-11T11:41:03.0877440+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00276", 720.00m, "2019-03-12T08:32:13.3979210+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00277", 290.00m, "2019-03-12T09:35:21.0528580+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00279", 418.00m, "2019-03-12T10:48:22.9204320+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00280", 795.00m, "2019-03-12T11:35:37.1561590+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00281", 252.00m, "2019-03-12T11:51:08.3917190+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00288", 623.00m, "2019-03-13T11:19:13.9467480+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00290", 806.00m, "2019-03-13T12:15:51.3884650+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00291", 787.00m, "2019-03-13T12:51:52.5535640+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00294", 850.00m, "2019-03-14T08:49:57.2488790+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00295", 497.00m, "2019-03-14T09:03:36.5584240+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00305", 278.00m, "2019-03-18T17:13:35.7749220+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00306", 563.00m, "2019-03-19T08:18:41.6763440+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00307", 354.00m, "2019-03-19T08:24:39.2197040+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00308", 862.00m, "2019-03-19T08:35:26.0646340+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00311", 617.00m, "2019-03-19T09:59:28.9754810+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00315", 803.00m, "2019-03-19T11:50:19.8096090+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00318", 700.00m, "2019-03-21T07:32:00.7686960+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00321", 846.00m, "2019-03-21T08:13:28.1988770+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00324", 689.00m, "2019-03-21T09:46:42.0300230+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00326", 735.00m, "2019-03-21T12:21:45.6675380+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00327", 934.00m, "2019-03-21T13:03:00.5130000+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00328", 940.00m, "2019-03-21T15:13:17.1328060+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00330", 432.00m, "2019-03-22T08:53:20.0290270+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00331", 699.00m, "2019-03-22T08:59:37.7826590+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00335", 417.00m, "2019-03-22T10:42:10.7144680+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00336", 993.00m, "2019-03-22T10:52:16.6270230+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00337", 814.00m, "2019-03-22T11:12:04.8874220+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00338", 706.00m, "2019-03-22T11:25:29.9114930+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00340", 861.00m, "2019-03-25T08:51:28.3477330+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00341", 599.00m, "2019-03-25T10:12:13.2850440+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00342", 562.00m, "2019-03-25T11:02:05.2174410+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00343", 953.00m, "2019-03-25T11:20:50.4481950+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00345", 418.00m, "2019-03-25T12:09:52.3692770+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00346", 595.00m, "2019-03-26T08:29:24.1193440+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00347", 350.00m, "2019-03-26T09:28:30.0421560+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00353", 525.00m, "2019-03-27T10:22:34.2612000+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00354", 745.00m, "2019-03-27T10:34:27.4550490+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00356", 593.00m, "2019-03-27T11:30:13.9157800+01:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00362", 997.00m, "2019-03-28T11:22:23.8166740+01:00");
            // The UTC offset in the sale time strings changes from +01:00 to +02:00 at this row.
            // DateTimeOffset.Parse keeps each string's own offset, so the parsed values carry both
            // offsets and not the machine's local one.
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00364", 803.00m, "2019-04-01T09:47:29.3665790+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00366", 553.00m, "2019-04-01T10:46:17.3351220+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00367", 964.00m, "2019-04-01T10:53:02.9535660+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00368", 518.00m, "2019-04-01T11:15:53.1164420+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00371", 278.00m, "2019-04-01T12:43:06.4278030+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00376", 597.00m, "2019-04-02T10:46:02.0462350+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00378", 581.00m, "2019-04-02T11:32:53.1316590+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00380", 804.00m, "2019-04-02T14:12:20.1498770+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00382", 833.00m, "2019-04-03T08:15:21.9318240+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00386", 803.00m, "2019-04-03T09:33:21.2767570+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00387", 252.00m, "2019-04-03T09:49:55.0590370+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00389", 725.00m, "2019-04-03T10:41:25.3838620+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00390", 470.00m, "2019-04-03T19:33:30.0883950+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00391", 732.00m, "2019-04-04T07:30:13.4125750+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00392", 176.00m, "2019-04-04T07:44:21.6955490+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00396", 594.00m, "2019-04-04T12:14:08.2595570+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00397", 525.00m, "2019-04-04T12:38:36.9992390+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00398", 335.00m, "2019-04-04T12:58:50.8920710+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00399", 487.00m, "2019-04-04T13:13:45.6455540+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00400", 588.00m, "2019-04-05T07:48:45.1264570+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00403", 711.00m, "2019-04-05T09:05:53.2075590+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00407", 390.00m, "2019-04-05T10:12:55.7651610+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00408", 498.00m, "2019-04-05T10:27:17.7865230+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00409", 955.00m, "2019-04-08T09:18:12.8143350+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00410", 960.00m, "2019-04-08T10:14:58.7765940+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00411", 846.00m, "2019-04-08T11:01:58.8299660+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00414", 583.00m, "2019-04-08T12:12:37.6889640+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00415", 278.00m, "2019-04-08T15:59:08.8011840+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00416", 673.00m, "2019-04-09T08:26:27.7391500+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00417", 724.00m, "2019-04-09T09:32:24.7917990+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00419", 721.00m, "2019-04-09T11:10:26.0715380+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00420", 943.00m, "2019-04-09T11:52:55.9741450+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00422", 361.00m, "2019-04-09T16:12:38.1945580+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00424", 477.00m, "2019-04-10T09:03:10.5217740+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00426", 776.00m, "2019-04-10T09:54:41.1172750+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00429", 834.00m, "2019-04-10T11:04:42.2822410+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00431", 624.00m, "2019-04-10T12:32:13.9484010+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00435", 352.00m, "2019-04-11T09:39:01.4278440+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00445", 803.00m, "2019-04-15T08:05:47.0453430+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00446", 696.00m, "2019-04-15T08:21:18.8374340+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00449", 669.00m, "2019-04-15T10:58:47.2135790+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00452", 985.00m, "2019-04-16T10:25:32.8767440+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00454", 929.00m, "2019-04-16T12:01:53.9656740+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00456", 278.00m, "2019-04-16T12:55:16.7965280+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00462", 737.00m, "2019-04-17T10:47:27.1916980+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00469", 796.00m, "2019-04-18T11:27:18.7060660+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00470", 973.00m, "2019-04-18T11:52:18.0122520+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00473", 894.00m, "2019-04-23T08:32:01.8562090+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00474", 669.00m, "2019-04-23T09:49:55.2638790+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00477", 569.00m, "2019-04-23T11:05:15.4367300+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00478", 703.00m, "2019-04-23T14:13:12.3869420+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00479", 765.00m, "2019-04-23T15:08:42.2533790+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00481", 683.00m, "2019-04-23T16:00:31.3106930+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00487", 764.00m, "2019-04-24T10:52:00.1613640+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00489", 555.00m, "2019-04-24T12:02:41.6066560+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00490", 498.00m, "2019-04-24T12:18:43.1433070+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00493", 844.00m, "2019-04-25T10:54:19.1089490+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00496", 662.00m, "2019-04-25T11:44:54.9958650+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00497", 307.00m, "2019-04-25T11:47:07.6083290+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00503", 477.00m, "2019-04-29T10:28:45.2355110+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00506", 836.00m, "2019-04-29T13:04:14.2175080+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00510", 414.00m, "2019-04-30T09:46:22.9309820+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00512", 734.00m, "2019-04-30T10:30:06.3051590+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00514", 735.00m, "2019-04-30T11:14:10.9506290+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00516", 860.00m, "2019-05-02T09:21:26.0739990+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00519", 966.00m, "2019-05-02T10:18:48.2128020+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00520", 596.00m, "2019-05-02T10:54:21.5290490+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00522", 273.00m, "2019-05-02T12:30:53.0927260+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00523", 855.00m, "2019-05-02T13:34:42.1592790+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00526", 781.00m, "2019-05-02T15:15:40.1283360+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00527", 543.00m, "2019-05-02T15:58:19.8788450+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00529", 958.00m, "2019-05-03T08:44:43.1913860+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00537", 838.00m, "2019-05-06T08:19:55.9850630+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00542", 792.00m, "2019-05-07T09:23:08.0621690+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00543", 719.00m, "2019-05-07T11:46:39.3430740+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00546", 502.00m, "2019-05-08T09:57:40.9578790+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00552", 884.00m, "2019-05-09T10:50:55.8477750+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00553", 939.00m, "2019-05-09T11:03:41.1237140+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00557", 663.00m, "2019-05-09T12:44:13.2527290+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00558", 753.00m, "2019-05-09T14:00:37.3925250+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00563", 970.00m, "2019-05-13T10:53:31.0500640+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00564", 278.00m, "2019-05-13T20:11:40.6051560+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00568", 803.00m, "2019-05-14T10:41:24.8444090+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00569", 606.00m, "2019-05-14T10:52:56.4922810+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00573", 803.00m, "2019-05-15T09:18:13.5483340+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00577", 428.00m, "2019-05-15T11:37:11.0116410+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00579", 929.00m, "2019-05-16T08:25:29.1330150+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00583", 789.00m, "2019-05-16T10:32:57.2403730+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00586", 486.00m, "2019-05-16T12:37:56.6366140+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00589", 385.00m, "2019-05-16T16:43:55.8235500+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00596", 671.00m, "2019-05-17T10:43:23.2261860+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00597", 870.00m, "2019-05-17T10:52:03.7520100+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00598", 876.00m, "2019-05-17T11:07:27.4780410+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00599", 983.00m, "2019-05-17T12:09:10.7273340+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00602", 252.00m, "2019-05-20T10:02:13.6540170+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00606", 484.00m, "2019-05-20T12:04:35.6515260+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00607", 452.00m, "2019-05-21T07:49:58.1378710+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00609", 461.00m, "2019-05-21T10:29:24.9333280+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00611", 373.00m, "2019-05-21T11:36:38.9886390+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00614", 387.00m, "2019-05-21T15:16:13.0246540+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00615", 722.00m, "2019-05-22T07:58:42.8825210+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00623", 731.00m, "2019-05-23T08:39:23.2686060+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00624", 436.00m, "2019-05-23T09:09:36.8634760+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00626", 662.00m, "2019-05-23T10:27:36.1500390+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00627", 627.00m, "2019-05-23T11:29:48.1618090+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00628", 803.00m, "2019-05-27T09:12:41.2951960+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00632", 683.00m, "2019-05-27T10:21:53.7122870+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00635", 456.00m, "2019-05-28T08:07:37.5437540+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00637", 457.00m, "2019-05-28T09:13:46.7983670+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00638", 731.00m, "2019-05-28T09:36:50.0038570+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00639", 801.00m, "2019-05-28T10:25:05.0853610+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00640", 397.00m, "2019-05-28T10:42:53.9935690+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00642", 302.00m, "2019-05-28T11:35:13.1557700+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00649", 875.00m, "2019-05-29T09:42:37.4784940+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00651", 252.00m, "2019-05-29T10:43:17.2750810+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00652", 765.00m, "2019-05-29T12:19:23.1381290+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00659", 252.00m, "2019-05-30T14:04:55.0605310+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00665", 666.00m, "2019-05-31T09:53:04.2420490+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00666", 944.00m, "2019-05-31T10:02:00.6646990+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00667", 996.00m, "2019-05-31T10:14:57.5914780+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00668", 672.00m, "2019-06-03T09:31:59.2339810+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00669", 846.00m, "2019-06-03T11:20:01.2539870+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00673", 278.00m, "2019-06-03T19:30:06.3823790+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00674", 874.00m, "2019-06-04T08:16:02.9212380+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00676", 443.00m, "2019-06-04T11:11:33.4302490+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00677", 891.00m, "2019-06-04T11:45:04.4394180+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00678", 722.00m, "2019-06-04T12:37:26.8533590+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00679", 459.00m, "2019-06-04T20:45:18.2593100+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00685", 790.00m, "2019-06-05T12:25:31.8330270+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00686", 937.00m, "2019-06-06T08:34:06.3375150+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00688", 723.00m, "2019-06-06T11:02:09.0331270+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00690", 442.00m, "2019-06-06T15:32:23.8085760+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00700", 487.00m, "2019-06-11T11:26:04.5188330+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00701", 809.00m, "2019-06-11T12:05:40.6211780+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00704", 542.00m, "2019-06-12T09:15:23.8669940+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00710", 559.00m, "2019-06-12T15:50:26.4930630+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00711", 897.00m, "2019-06-13T10:06:22.8193890+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00713", 572.00m, "2019-06-13T12:44:59.2006460+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00714", 924.00m, "2019-06-14T08:31:38.7920400+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00721", 788.00m, "2019-06-14T11:03:48.8062310+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00722", 431.00m, "2019-06-14T11:11:57.6612800+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00723", 903.00m, "2019-06-14T11:22:33.6594610+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00724", 751.00m, "2019-06-17T08:09:48.6676580+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00726", 502.00m, "2019-06-17T09:59:14.7950850+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00730", 871.00m, "2019-06-18T08:34:30.2558310+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00731", 903.00m, "2019-06-18T10:19:58.2574040+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00732", 713.00m, "2019-06-18T11:10:24.4988790+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00734", 530.00m, "2019-06-18T12:08:33.4459120+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00736", 431.00m, "2019-06-18T13:38:26.9866140+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00745", 945.00m, "2019-06-19T12:16:15.7061790+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00746", 418.00m, "2019-06-19T12:57:36.0188640+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00748", 707.00m, "2019-06-20T09:09:59.4090830+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00754", 505.00m, "2019-06-20T17:36:07.8880740+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00772", 237.00m, "2019-06-25T12:15:51.8718040+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00776", 793.00m, "2019-06-26T10:10:42.8226340+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00777", 487.00m, "2019-06-26T10:37:10.1047450+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00780", 418.00m, "2019-06-26T12:26:01.0693780+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00782", 516.00m, "2019-06-27T09:55:12.4905900+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00784", 864.00m, "2019-06-27T12:36:17.6523330+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00785", 640.00m, "2019-06-27T13:36:56.5190290+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00786", 886.00m, "2019-06-28T08:09:26.8888600+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00787", 919.00m, "2019-06-28T08:35:28.7134190+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00790", 717.00m, "2019-06-28T10:04:07.4134320+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00793", 497.00m, "2019-06-28T11:12:38.9106100+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00794", 419.00m, "2019-07-16T08:33:10.7636490+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00803", 795.00m, "2019-07-17T09:42:33.4304860+02:00");
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00804", 836.00m, "2019-07-17T09:56:25.3385210+02:00");
            // Last fixed row. After it, CreateTestData moves on to GenerateDynamicTestDataRows.
            yield return CreateTestDataRow("CZ25725319", 11, "Ambulant", "19A00807", 943.00m, "2019-07-17T11:50:10.2583610+02:00");
        }

        /// <summary>
        /// Yields 200 random rows in two bands of 100. The first band has amounts from 0 up to but
        /// not including 1000. The second has amounts from 1000 up to but not including 100000.
        /// Small and large totals therefore appear in that order and are never mixed within a band.
        /// </summary>
        private IEnumerable<TaxPayerSignatureCodeItems> GenerateDynamicTestDataRows()
        {
            // Enumerable.Range(0, 100) only sets the count; the index is not passed on. Each pass
            // draws a completely new row.
            foreach (int i in Enumerable.Range(0, 100))
            {
                // With minimum 0 and maximum 1000, a NextDouble result of 0.25 gives 0.25 × 1000 +
                // 0 = 250. The value stays below 1000 because NextDouble never returns 1.0.
                yield return GenerateRandomTestDataRow(0m, 1000m);
            }

            // The second band starts only after all 100 small-amount rows have been yielded.
            foreach (int i in Enumerable.Range(0, 100))
            {
                // With minimum 1000 and maximum 100000 the range is 99000, so a NextDouble result
                // of 0.5 gives 0.5 × 99000 + 1000 = 50500.
                yield return GenerateRandomTestDataRow(1000m, 100000m);
            }
        }

        /// <summary>
        /// Builds one random row whose amount lies in [minSaleAmount, maxSaleAmount). Both bounds
        /// come from GenerateDynamicTestDataRows. The minimum is expected to be no greater than the
        /// maximum; otherwise the range is negative and amounts fall between max and min.
        /// </summary>
        private TaxPayerSignatureCodeItems GenerateRandomTestDataRow(decimal minSaleAmount, decimal maxSaleAmount)
        {
            // The date is drawn first because two fields depend on it. The document number takes
            // its two-digit year prefix from this value, and the sale date string is made from it,
            // so both always agree on the year.
            DateTimeOffset date = GenerateRandomDateTimeOffset();
            // C# evaluates these arguments left to right, so the random draws happen in that
            // order: tax id, premises id, cash register id, document number, amount. The date was
            // already drawn above.
            return CreateTestDataRow(
                GenerateRandomTaxPayerId(),
                GenerateRandomBusinessPremisesId(),
                GenerateRandomCashRegisterId(),
                GenerateRandomDocumentNumber(date),
                GenerateRandomSaleAmount(minSaleAmount, maxSaleAmount),
                date.ToXmlString());
        }

        /// <summary>
        /// Makes a tax identification number of "CZ" followed by exactly eight random digits, ten
        /// characters in total, which matches the form of the fixed rows' first field.
        /// </summary>
        private string GenerateRandomTaxPayerId()
        {
            // Eight digits picked separately, so a result such as "CZ04710082" with leading zeros
            // is possible. The digits are not checked against any checksum rule; any eight digits
            // are accepted.
            return "CZ" + GenerateRandomString(8, GetRandomDigitChar);
        }

        /// <summary>
        /// Draws the business premises id for a random row.
        /// </summary>
        private int GenerateRandomBusinessPremisesId()
        {
            // Random.Next excludes its upper bound, so the result runs from 1 to 999 inclusive and
            // is never zero. The fixed rows' value 11 lies inside this range.
            return random.Next(1, 1000);
        }

        /// <summary>
        /// Makes a cash register id of mixed letters and digits with a random length.
        /// </summary>
        private string GenerateRandomCashRegisterId()
        {
            // Length runs from 1 to 6 because the upper bound 7 is excluded. The id is therefore
            // never empty and never longer than six characters.
            int idLength = random.Next(1, 7);
            // A drawn length of 3 picks three characters from the 62-character pool, giving
            // something like "qR7". Upper and lower case letters are both possible, so the id is
            // case sensitive in any comparison.
            return GenerateRandomString(idLength, GetRandomChar);
        }

        /// <summary>
        /// Makes a sale time in the current year with a random month, day, hour, minute and second.
        /// The fractional seconds are always zero, unlike the fixed rows.
        /// </summary>
        private DateTimeOffset GenerateRandomDateTimeOffset()
        {
            // Read once so that the year and the UTC offset come from the same moment. Only these
            // two values are taken from the clock; every other component is drawn at random.
            DateTimeOffset dateTime = DateTimeOffset.Now;
            // The day is capped at 28 (Next(1, 29)) so that every month, including February,
            // accepts it and the constructor never throws for an invalid date. Hour, minute and
            // second use exclusive upper bounds of 24, 60 and 60, giving 0–23 and 0–59. The offset
            // is the local offset at the moment of the call, used for every month, so a random
            // winter or summer date carries today's offset and not the one that date would have
            // locally.
            return new DateTimeOffset(
                dateTime.Year,
                random.Next(1, 13),
                random.Next(1, 29),
                random.Next(0, 24),
                random.Next(0, 60),
                random.Next(0, 60),
                dateTime.Offset);
        }

        /// <summary>
        /// Makes a document number of the date's two-digit year, one upper case letter and five
        /// digits, eight characters in all. Example: a date in year 2024 with letter "K" and digits
        /// "03915" gives "24K03915".
        /// </summary>
        private string GenerateRandomDocumentNumber(DateTimeOffset dateTime)
        {
            // The "yy" format takes the last two digits of the year from the passed
            // DateTimeOffset, so the prefix always matches the row's sale date. The letter is
            // drawn before the five digits, which fixes the order of those random draws.
            return string.Format("{0:yy}{1}{2}", dateTime, GetRandomUpperCaseChar(), GenerateRandomString(5, GetRandomDigitChar));
        }

        /// <summary>
        /// Returns a decimal in [minAmount, maxAmount) by scaling a uniform double. No rounding is
        /// applied, so random amounts usually carry many decimal places, while every fixed row
        /// amount is a whole number.
        /// </summary>
        private decimal GenerateRandomSaleAmount(decimal minAmount, decimal maxAmount)
        {
            // Width of the band. For 0 and 1000 it is 1000; for 1000 and 100000 it is 99000.
            decimal range = maxAmount - minAmount;
            // NextDouble lies in [0, 1). It is converted to decimal before the multiplication, so
            // the arithmetic itself is done in decimal. Example: 0.125 × 99000 + 1000 = 13375. The
            // maximum itself is never produced.
            return ((decimal)random.NextDouble() * range) + minAmount;
        }

        /// <summary>
        /// Builds a string of the given length by calling the supplied character picker once per
        /// position. Each picker reads from the shared Random, so every character is a separate
        /// draw.
        /// </summary>
        private string GenerateRandomString(int length, Func<char> charGenerator)
        {
            // Enumerable.Range with length 0 would give an empty string, and a negative length
            // would throw ArgumentOutOfRangeException. The callers pass 8, 5 or a value from 1 to
            // 6, so neither case occurs here. ToArray forces every draw before the string is made,
            // in position order.
            return new string(
                Enumerable.Range(0, length)
                    .Select(i => charGenerator())
                    .ToArray());
        }

        /// <summary>
        /// Picks one of the 62 pool characters with equal chance. Next(0, Length) returns 0 to 61,
        /// which is always a valid index.
        /// </summary>
        private char GetRandomChar() => Chars[random.Next(0, Chars.Length)];

        /// <summary>
        /// Picks one of 26 capital letters; Next(0, 26) yields indexes 0 to 25.
        /// </summary>
        private char GetRandomUpperCaseChar() => UpperCaseChars[random.Next(0, UpperCaseChars.Length)];

        /// <summary>
        /// Picks one of the ten digit characters; Next(0, 10) yields indexes 0 to 9.
        /// </summary>
        private char GetRandomDigitChar() => DigitChars[random.Next(0, DigitChars.Length)];

        /// <summary>
        /// Shared by the fixed and the random rows, so both produce TaxPayerSignatureCodeItems in
        /// exactly the same way. The document number goes into ReceiptSerialNumber, and the sale
        /// date arrives as text and is parsed here.
        /// </summary>
        private TaxPayerSignatureCodeItems CreateTestDataRow(string taxIdentificationNumber, int businessPremisesId, string cashRegisterId, string documentNumber, decimal amount, string saleDate)
        {
            // DateTimeOffset.Parse runs as each row is created during enumeration. A string it
            // cannot read throws FormatException at that point and ends the enumeration. Strings
            // with an explicit offset, as in the fixed rows, keep that offset after parsing.
            return new TaxPayerSignatureCodeItems
            {
                TaxIdentificationNumber = taxIdentificationNumber,
                BusinessPremisesId = businessPremisesId,
                CashRegisterId = cashRegisterId,
                ReceiptSerialNumber = documentNumber,
                SaleTotalAmount = amount,
                SaleDate = DateTimeOffset.Parse(saleDate)
            };
        }
    }
}
