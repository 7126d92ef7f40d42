using System.Collections.Generic;
using Pohoda.Core.Util;

namespace Pohoda.Core.Providers
{
    /// <summary>
    /// Recognises two-letter codes of dependent territories and similar regions.
    /// </summary>
    [IocRegisterIncludingInterfacesAsSingleton]
    public class RegionsProvider : IRegionsProvider
    {
        // https://en.wikipedia.org/wiki/ISO_3166-2:FR#Duplicate_codes
        // GF == FR-GF == GF-GF == 973 == 680
        // GP == FR-GP == GP-GP == 971 == 676
        // RE == FR-RE == RE-RE == 974 == 677
        // PM == FR-PM == PM-PM == 975 == 677
        // MQ == FR-MQ == MQ-MQ == 972 == 596
        // YT == FR-YT == YT-YT == 976 == 680
        // TF == FR-TF
        // WF == FR-WF

        // https://www.nationsonline.org/oneworld/country_code_list.htm
        // https://www.nationsonline.org/oneworld/country_code_list.htm#Duplicated_Country_Codes
        // GF	GUF	Guyane Française	French Guiana	Guiana
        // GP	GLP	Guadeloupe	French Guadeloupe	French West Indies
        // RE	REU	Réunion	French Réunion	Tristan (Bonaparte Is.)
        // PM	SPM	St. Pierre & Miquelon	French St. Pierre & Miquelon	Saint Pierre & Miquelon
        // MQ	MTQ	Martinique	French Martinique	French West Indies
        // YT	MYT	Mayotte	French Mayotte	Mayotte Island
        // TF	ATF	Tierres Australes et Antarctiques Françaises	French Southern and Antarctic Lands	French demi-island
        // WF	WLF	Wallis & Futuna	French Wallis and Futuna	Wallis and Futuna

        // https://en.wikipedia.org/wiki/ISO_3166-2:DK
        // DK-FO == FO == FRO
        // DK-GL == GL == GRL

        // https://en.wikipedia.org/wiki/ISO_3166-2:NL
        // NL-AW == AW == ABW
        // NL-BQ == BQ == BES
        // NL-CW == CW == CUW
        // NL-SX == SX == SXM

        // https://en.wikipedia.org/wiki/ISO_3166-2:GB
        // GB-JE == JE == JEY
        // GB-GG == GG == GGY
        // GB-IM == IM == IMN

        // https://en.wikipedia.org/wiki/ISO_3166-2:ME
        // ME-CG == CG == COG

        // https://en.wikipedia.org/wiki/ISO_3166-2:ES#Special_codes
        // ES-CN == IC == ICA
        // ES-CE == CE == SEU
        // ES-ML == ML == SML

        // https://en.wikipedia.org/wiki/ISO_3166-2:IL
        // IL-WE == WE == WBG

        // https://en.wikipedia.org/wiki/ISO_3166-2:PT#Codes
        // PT-20 == 20 == 30 Two regions PT-20 and PT-30 because PT-20 is Azores and PT-30 Madeira
        // Both codes correspond to 620
        // Zero is ok

        // https://en.wikipedia.org/wiki/ISO_3166-2:ZZ

        // https://en.wikipedia.org/wiki/ISO_3166-1_alpha-3#cite_note-2

        // https://en.wikipedia.org/wiki/ISO_3166-1_alpha-2#cite_note-2

        // https://meta.wikimedia.org/wiki/List_of_multilingual_codes

        // https://www.ics.forth.gr/5curie/traveling/europe.htm

        private readonly HashSet<string> RegionCodes = new HashSet<string>
        {
            "AX", "AS", "VI", "AI",
            "AQ",
            "AW",
            "BM",
            "BQ", "BV",
            "IO", "VG",
            "CK", "CW",
            "FO",
            "FK",
            "GF", "TF",
            "PF",
            "GI",
            "GL", "GP", "GU", "GG",
            "HM", "HK",
            "JE",
            "GS",
            "KY", "CC",
            "MO", "MQ", "YT", "UM", "MS",
            "NU", "NF", "NC",
            "IM",
            "PS", "PN", "PR",
            "RE",
            "PM",
            "MP",
            "SH",
            "BL", "MF", "SX", "SJ",
            "TW", "TK", "TC",
            "CX",
            "WF",
            "EH"
        };

        /// <summary>
        /// Returns the live set, not a copy, so a caller adding or removing codes changes IsRegion
        /// for the whole singleton.
        /// </summary>
        public HashSet<string> GetAllCodes()
        {
            return this.RegionCodes;
        }

        public bool IsRegion(string countryCode)
        {
            // The check is case-sensitive and expects upper-case two-letter codes; null throws
            // ArgumentNullException from HashSet.
            return this.GetAllCodes().Contains(countryCode);
        }
    }
}
