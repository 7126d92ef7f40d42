/*
 * Lists the choices for searching business partners by number, contract or their absence; each
 * member's Display attribute names a SharedStrings resource key for its label.
 */
using System.ComponentModel.DataAnnotations;

namespace Pohoda.Core.Filters.Enums
{
    /// <summary>
    /// Výčet standardu pro možnost vyhledávat účetní jednotky podle firemních dat přihlášených
    /// v registru ekonomických subjektů
    /// </summary>
    public enum BusinessPartnerFilterBusinessDataSearchTypeEnum
    {
        /// <summary>
        /// Zero, the enum's default, is named Empty but shows the shared NotSelected label used by
        /// the other filter enums.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "NotSelected")]
        Empty = 0,
        [Display(ResourceType = typeof(SharedStrings), Name = "BusinessPartnerFilterBusinessDataSearchTypeEnum_Number")]
        Number = 1,
        [Display(ResourceType = typeof(SharedStrings), Name = "BusinessPartnerFilterBusinessDataSearchTypeEnum_Contract")]
        Contract = 2,
        /// <summary>
        /// Without a Flags attribute this is a member of its own, though 3 equals Number |
        /// Contract; 6 below is not 4 | 5.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "BusinessPartnerFilterBusinessDataSearchTypeEnum_NumberAndContract")]
        NumberAndContract = 3,
        [Display(ResourceType = typeof(SharedStrings), Name = "BusinessPartnerFilterBusinessDataSearchTypeEnum_WithoutNumber")]
        WithoutNumber = 4,
        [Display(ResourceType = typeof(SharedStrings), Name = "BusinessPartnerFilterBusinessDataSearchTypeEnum_WithoutContract")]
        WithoutContract = 5,
        [Display(ResourceType = typeof(SharedStrings), Name = "BusinessPartnerFilterBusinessDataSearchTypeEnum_WithoutNumberAndContract")]
        WithoutNumberAndContract = 6,
        
    }
}
