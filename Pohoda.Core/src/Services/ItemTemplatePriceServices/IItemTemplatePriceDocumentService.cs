/*
 * Gets the document price for an item template or for a registration number transfer grid row,
 * each as a non-nullable decimal.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataTypes;

namespace Pohoda.Core.Services.ItemTemplatePriceServices
{
    public interface IItemTemplatePriceDocumentService
    {
        decimal GetItemTemplatePrice(Pohoda.Core.DataModels.ItemTemplate itemTemplate);
        decimal GetRegistrationNumberPrice(RegistrationNumberTransferGridRow registrationNumber);
    }
}
