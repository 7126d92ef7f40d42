/*
 * Narrows the inherited quantity-check rule for the detail context: a template type is checked
 * only when the base requires it and IsCompleteOrSuite is false.
 */
using Pohoda.Core.DataModels.Enums;

namespace Pohoda.Core.Services.Calculations.ItemTemplate;

public class DetailContextItemTemplateCalculationService : ItemTemplateCalculationService
{
    public override bool IsItemTemplateTypeWithQuantityCheck(ItemTemplateTypeEnum itemTemplateType) =>
        base.IsItemTemplateTypeWithQuantityCheck(itemTemplateType) && !IsCompleteOrSuite(itemTemplateType);
}
