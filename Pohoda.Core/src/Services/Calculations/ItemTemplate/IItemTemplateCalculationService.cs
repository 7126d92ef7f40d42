/*
 * Declares item template checks and calculations: whether a template may be transferred given
 * transferred and available quantities, which template types are quantity-checked or have computed
 * quantities, and price and VAT for a VAT rate at a given date.
 * AdjustDocumentItemsByAvailableStockQuantity works on a whole document, and both its type
 * parameters must have parameterless constructors.
 */
using System;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Extensions;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Services.Calculations.Rounding;
using Velsara.Common.Util;

namespace Pohoda.Core.Services.Calculations.ItemTemplate
{
    public interface IItemTemplateCalculationService
    {
        void AdjustDocumentItemsByAvailableStockQuantity<TDocument, TDocumentItem>(TDocument document,
            bool isItemTemplateTransferredQuantityReduced,
            ItemTemplateQuantityCheckResult itemTemplateQuantityCheckResult)
            where TDocument : Document<TDocumentItem>, new()
            where TDocumentItem : DocumentItem, new();

        bool CanTransferItemTemplate(DataModels.ItemTemplate itemTemplate,
            ItemTemplateTransferredQuantityHolder itemTemplateTransferredQuantityHolder,
            ItemTemplateAvailableQuantityResult itemTemplateAvailableQuantityResult = null);

        /// <summary>
        /// Differs from the overload above only by
        /// hasItemTemplateStorageWithNegativeStockQuantityAllowed, which the caller passes here;
        /// both accept an optional ItemTemplateAvailableQuantityResult that defaults to null.
        /// </summary>
        bool CanTransferItemTemplate(DataModels.ItemTemplate itemTemplate,
            ItemTemplateTransferredQuantityHolder itemTemplateTransferredQuantityHolder,
            bool hasItemTemplateStorageWithNegativeStockQuantityAllowed,
            ItemTemplateAvailableQuantityResult itemTemplateAvailableQuantityResult = null);

        /// <summary>
        /// All three inputs and the result are nullable decimals.
        /// </summary>
        decimal? ComputeAvailableQuantityOnDeviceForUse(decimal? availableQuantityOnDevice,
            decimal? phReservedQuantity, decimal? complaintQuantity);

        bool IsItemTemplateTypeWithComputedQuantity(ItemTemplateTypeEnum itemTemplateType);

        /// <summary>
        /// Takes the template type as a nullable int, for callers holding it as a number rather
        /// than as ItemTemplateTypeEnum.
        /// </summary>
        bool IsItemTemplateTypeWithQuantityCheck(int? itemTemplateType);

        bool IsItemTemplateTypeWithQuantityCheck(ItemTemplateTypeEnum itemTemplateType);

        /// <summary>
        /// Takes a DateTime alongside the VAT rate item and reports the outcome as a
        /// CommonOperationResult.
        /// </summary>
        CommonOperationResult CalculatePriceAndVat(DataModels.ItemTemplate itemTemplate, VatRateItem vatRateItem,
            DateTime dateTime);
    }
}
