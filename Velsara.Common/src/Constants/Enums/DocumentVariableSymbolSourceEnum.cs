using System.ComponentModel.DataAnnotations;
using Velsara.Common.Resources;

namespace Velsara.Common.Constants.Enums
{
    /// <summary>
    /// Where a document's variable symbol is taken from; display names come from the Strings
    /// resources.
    /// </summary>
    public enum DocumentVariableSymbolSourceEnum
    {
        [Display(Name = "DocumentVariableSymbolSourceInvoiceNumber", ResourceType = typeof(Strings))]
        DocumentNumber = 0,
        [Display(Name = "DocumentVariableSymbolSourcePartnerNumber", ResourceType = typeof(Strings))]
        BusinessPartnerNumber = 1,
        [Display(Name = "DocumentVariableSymbolSourceBusinessPartnerContractNumber", ResourceType = typeof(Strings))]
        BusinessPartnerContractNumber = 2
    }
}
