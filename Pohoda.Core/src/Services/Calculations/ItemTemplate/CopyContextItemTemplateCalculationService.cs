/*
 * Narrows the inherited quantity-check rule for the copy context: a template type needs a check
 * only if the base requires one and it is not complete-or-suite.
 */
using Pohoda.Core.DataModels.Enums;

namespace Pohoda.Core.Services.Calculations.ItemTemplate;

public class CopyContextItemTemplateCalculationService : ItemTemplateCalculationService
{
    public override bool IsItemTemplateTypeWithQuantityCheck(ItemTemplateTypeEnum itemTemplateType) =>
        base.IsItemTemplateTypeWithQuantityCheck(itemTemplateType) && !IsCompleteOrSuite(itemTemplateType);
}
