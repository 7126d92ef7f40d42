/*
 * Decides whether a desired transfer quantity fits a registration number's available quantity,
 * using the same negative-quantity rules as the item template check. An over-large quantity is
 * still accepted when nothing is under complaint and the warehouse division root allows negative
 * stock.
 */
using Pohoda.Core.DataTypes;
using Pohoda.Core.EntityService.Services;
using System;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Services.Calculations.ItemTemplate
{
    public class RegistrationNumberCalculationService : CalculationServiceBase
    {
        public bool DetermineIfDesiredQuantityIsValid(decimal complaintQuantity, decimal availableQuantity, ItemTemplateTransferredQuantityHolder itemTemplateTransferredQuantityHolder, Guid? warehouseDivisionRootId = null)
        {
            // Same rules as the item template check: a non-positive transfer from negative stock
            // passes, and otherwise the quantity must fit non-negative stock.
            if (itemTemplateTransferredQuantityHolder.IsAllowStockNegativeAvailableQuantity)
            {
                if (availableQuantity < 0.0M && itemTemplateTransferredQuantityHolder.EffectiveTransferredQuantity <= 0.0M)
                    return true;

                if (availableQuantity >= 0.0M && itemTemplateTransferredQuantityHolder.EffectiveTransferredQuantity <= availableQuantity)
                    return true;

                if (availableQuantity < 0.0M)
                {
                    decimal negativeAvailableQuantity = itemTemplateTransferredQuantityHolder.EffectiveTransferredQuantity - availableQuantity;
                    return negativeAvailableQuantity <= 0.0M;
                }

                return false;
            }

            // E.g. available 3, quantity 5, complaint 0 and negative stock allowed gives true;
            // with complaint 1 it gives false.
            return !IsTransferredQuantityGreaterThanAvailableQuantity(availableQuantity, itemTemplateTransferredQuantityHolder) || (complaintQuantity <= 0.0M && IsFromNegativeStockQuantityAllowedStorage(warehouseDivisionRootId));
        }

        private static bool IsTransferredQuantityGreaterThanAvailableQuantity(decimal availableQuantity, ItemTemplateTransferredQuantityHolder itemTemplateTransferredQuantityHolder)
        {
            return itemTemplateTransferredQuantityHolder.EffectiveTransferredQuantity > availableQuantity;
        }

        private static bool IsFromNegativeStockQuantityAllowedStorage(Guid? warehouseDivisionRootId)
        {
            // The storage service is resolved from the IoC container on every call.
            return MvvmCross.Mvx.IoCProvider.Resolve<StorageService>().IsFromNegativeStockQuantityAllowedStorage(warehouseDivisionRootId);
        }
    }
}
