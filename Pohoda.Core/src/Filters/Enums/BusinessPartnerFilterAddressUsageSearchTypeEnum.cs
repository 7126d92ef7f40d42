/*
 * Lists the choices for searching business partners by address usage, each labelled through a
 * SharedStrings resource key in its Display attribute.
 */
using System.ComponentModel.DataAnnotations;

namespace Pohoda.Core.Filters.Enums
{
    /// <summary>
    /// Výčet standardu pro možnost vyhledávat účetní jednotky podle typu adresy
    /// </summary>
    public enum BusinessPartnerFilterAddressUsageSearchTypeEnum
    {
        /// <summary>
        /// Zero is the enum's default, so an unset value reads as NotSelected.
        /// </summary>
        [Display(ResourceType =typeof(SharedStrings),Name ="NotSelected")]
        NotSelected = 0,
        [Display(ResourceType = typeof(SharedStrings), Name = "BusinessPartnerFilterAddressUsageSearchTypeEnum_ActiveAddress")]
        ActiveAddress = 1,
        [Display(ResourceType = typeof(SharedStrings), Name = "BusinessPartnerFilterAddressUsageSearchTypeEnum_InactiveAddress")]
        InactiveAddress = 2
    }
}
