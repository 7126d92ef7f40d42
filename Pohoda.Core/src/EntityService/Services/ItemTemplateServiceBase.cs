/*
 * Fills in the available quantity of suite and complete item templates from the stock of their
 * children, as a step after the grid rows load. Each row's children and their stock figures are
 * fetched in one batch, then run through the core computation per parent. That computation also
 * serves transfer checks, where negative child quantities are allowed and reported apart. Per
 * child it divides the child's usable stock by the quantity one parent needs, and the parent gets
 * the smallest result. The storage service is resolved from the IoC container on first use and
 * then kept in a field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Repository.Repositories;
using Pohoda.Core.Services.Calculations.ItemTemplate;
using Velsara.Common.Extensions;
using MvvmCross;
using Pohoda.Core.DataModels.Enums;

namespace Pohoda.Core.EntityService.Services
{
    public  abstract class ItemTemplateServiceBase<TItemTemplateRepository, TItemTemplateAgendaFilterModel>
        : FilterableEntityServiceBase<ItemTemplate, TItemTemplateRepository, TItemTemplateAgendaFilterModel>
        where TItemTemplateRepository : ItemTemplateRepositoryBase<TItemTemplateAgendaFilterModel>
        where TItemTemplateAgendaFilterModel : ItemTemplateAgendaFilterModelBase
    {
        private StorageService storageService;
        /// <summary>
        /// Resolved lazily so that the container lookup only runs when a child result first needs
        /// the storage check.
        /// </summary>
        private StorageService StorageService => storageService ?? (storageService = Mvx.IoCProvider.Resolve<StorageService>());

        protected override List<ItemTemplate> LoadGridData(TItemTemplateAgendaFilterModel filterModel)
        {
            // The base call loads the rows; the quantities are then written into those same
            // objects before they are returned.
            var result = base.LoadGridData(filterModel);
            FillAvailableQuantityOfSuitesAndCompletes(result);
            return result;
        }

        protected void FillAvailableQuantityOfSuitesAndCompletes(List<ItemTemplate> itemTemplates)
        {
            // A null or empty list is left as it is.
            if (itemTemplates.IsNullOrEmpty())
            {
                return;
            }

            // For Suite and Complete: I calculate available quantity based on children
            var itemTemplateSuitesAndCompletes = itemTemplates
                .Where(x => x.Type == ItemTemplateTypeEnum.Complet || x.Type == ItemTemplateTypeEnum.Suite)
                .ToList();
            // If there are no suites or completes, both repository queries are skipped.
            if (!itemTemplateSuitesAndCompletes.Any())
            {
                return;
            }

            // A hash set drops duplicate parent GUIDs before they reach the two batch queries.
            var parentIds = Enumerable.ToHashSet(itemTemplateSuitesAndCompletes
                .Select(x => x.Guid));
            var itemTemplateAvailableQuantityHolders = this.Repository.GetItemTemplateAvailableQuantityInfoListByParentIds(parentIds);
            var itemTemplateParentChildGuids = Mvx
                .IoCProvider
                .Resolve<ItemTemplateToItemTemplateChildRepository>()
                .GetItemTemplateChildRelationInfoList(parentIds);

            itemTemplateSuitesAndCompletes.ForEach(itemTemplate =>
            {
                // Runs in the non-transfer mode, so only the positive result is used, and it is
                // clamped at zero when negative; a parent with no usable child keeps whatever the
                // initial result holds.
                itemTemplate.AvailableQuantityOnDevice = ComputeAvailableQuantityForCompleteOrSuite(
                        itemTemplate.Guid,
                        itemTemplateAvailableQuantityHolders,
                        itemTemplateParentChildGuids)
                    .PositiveAvailableQuantity;
            });
        }

        protected ItemTemplateAvailableQuantityResult ComputeAvailableQuantityForCompleteOrSuite(
            Guid itemTemplateGuid,
            IEnumerable<ItemTemplateAvailableQuantityInfo> itemTemplatesAvailableQuantity,
            IEnumerable<ItemTemplateChildRelationInfo> itemTemplateParentChildGuids)
        {
            // ToDictionary throws ArgumentException if two availability records share a Guid.
            return ComputeAvailableQuantityForCompleteOrSuite(
                itemTemplateGuid,
                itemTemplateParentChildGuids,
                itemTemplatesAvailableQuantity.ToDictionary(q => q.Guid),
                false);
        }

        public ItemTemplateAvailableQuantityResult ComputeAvailableQuantityForCompleteOrSuite(
            Guid itemTemplateGuid,
            IEnumerable<ItemTemplateChildRelationInfo> itemTemplateChildRelationInfos,
            Dictionary<Guid, ItemTemplateAvailableQuantityInfo> itemTemplateAvailableQuantityInfoMap, bool isCheckingQuantityForTransfer)
        {
            // Quantities start unset, so the first child that counts sets the minimum instead of
            // being compared against a default.
            var result = new ItemTemplateAvailableQuantityResult(null, null, true);

            List<ItemTemplateChildRelationInfo> itemTemplateChildGuids;
            // In transfer mode every relation of this parent is kept, including null, zero or
            // negative quantities; otherwise only positive quantities count, and a parent without
            // any returns the initial result at once.
            if (isCheckingQuantityForTransfer)
            {
                itemTemplateChildGuids = itemTemplateChildRelationInfos
                    .Where(x => x.ParentGuid == itemTemplateGuid)
                    .ToList();
            }
            else
            {
                itemTemplateChildGuids = itemTemplateChildRelationInfos
                    .Where(x => x.ParentGuid == itemTemplateGuid && x.Quantity.HasValue && x.Quantity.Value > 0)
                    .ToList();
                if (!itemTemplateChildGuids.Any())
                {
                    return result;
                }
            }

            // Services count toward the minimum only outside transfer mode and only when no child
            // is a Card or Product.
            var isServiceTypeForciblyIncludedInComputation = IsServiceTypeForciblyIncludedInComputation(
                isCheckingQuantityForTransfer,
                itemTemplateChildGuids,
                itemTemplateAvailableQuantityInfoMap);
            var negativeAvailableQuantityList = new List<int>();
            foreach (var childItemTemplateGuid in itemTemplateChildGuids)
            {
                // Children without an availability record are skipped, and so are children without
                // usable stock.
                if (itemTemplateAvailableQuantityInfoMap.TryGetValue(childItemTemplateGuid.ChildGuid,
                    out var itemTemplateAvailableQuantityHolder))
                {
                    if (itemTemplateAvailableQuantityHolder.PhReservedQuantity.HasValue && itemTemplateAvailableQuantityHolder.PhReservedQuantity.Value > 0)
                    {
                        // Set for any child with reserved quantity above zero, even one later
                        // excluded from the minimum.
                        result.HasPhReservedQuantity = true;
                    }

                    if (itemTemplateAvailableQuantityHolder.AvailableQuantityOnDeviceForUse.HasValue)
                    {
                        var itemTemplateCalculationService = Mvx.IoCProvider.Resolve<IItemTemplateCalculationService>();
                        // The && binds before the ||, so a Service child counts only when forced,
                        // while any type with a quantity check always counts.
                        if (isServiceTypeForciblyIncludedInComputation && itemTemplateAvailableQuantityHolder.Type == ItemTemplateTypeEnum.Service
                                                                       || itemTemplateCalculationService.IsItemTemplateTypeWithQuantityCheck(itemTemplateAvailableQuantityHolder.Type))
                        {
                            // Only a quantity-checked child with zero or less usable stock clears
                            // the show flag; a forced Service child never clears it.
                            if (itemTemplateAvailableQuantityHolder.AvailableQuantityOnDeviceForUse.Value <= decimal.Zero && 
                                itemTemplateCalculationService.IsItemTemplateTypeWithQuantityCheck(itemTemplateAvailableQuantityHolder.Type))
                            {
                                result.ShowItemTemplateSuitOrCompleteIfHasNotChildItemWithNegativeAvailableQuantity = false;
                            }

                            // A zero quantity would divide by zero, so such children add no entry
                            // and do not affect the minimum.
                            if (childItemTemplateGuid.Quantity.HasValue && childItemTemplateGuid.Quantity.Value != 0)
                            {
                                // Floor rounds toward negative infinity: usable stock 7 with 2 per
                                // parent gives 3, but 7 with -2 gives floor(-3.5) = -4; a quotient
                                // beyond the int range throws OverflowException.
                                var childAvailableQuantity = (int)Math.Floor(itemTemplateAvailableQuantityHolder.AvailableQuantityOnDeviceForUse.Value / childItemTemplateGuid.Quantity.Value);
                                result.ChildItemTemplateAvailableQuantityResult.Add(new ChildItemTemplateAvailableQuantityResult
                                {
                                    ChildAvailableQuantity = childAvailableQuantity,
                                    IsFromNegativeStockQuantityAllowedStorage = StorageService.IsFromNegativeStockQuantityAllowedStorage(itemTemplateAvailableQuantityHolder.RootWarehouseDivisionGuid),
                                    CompleteQuantity = childItemTemplateGuid.Quantity
                                });

                                if (isCheckingQuantityForTransfer)
                                {
                                    // In transfer mode only positive per-parent quantities narrow
                                    // the positive minimum; negative ones are gathered separately.
                                    if (childItemTemplateGuid.Quantity.Value > decimal.Zero)
                                    {
                                        result.PositiveAvailableQuantity = result.PositiveAvailableQuantity.HasValue
                                            ? Math.Min(result.PositiveAvailableQuantity.Value, childAvailableQuantity)
                                            : childAvailableQuantity;
                                    }

                                    if (childAvailableQuantity < 0 && childItemTemplateGuid.Quantity.Value < decimal.Zero)
                                    {
                                        negativeAvailableQuantityList.Add(childAvailableQuantity);
                                    }
                                }
                                else
                                {
                                    // Here every quantity is positive because of the earlier
                                    // filter, so each counted child narrows the minimum.
                                    result.PositiveAvailableQuantity = result.PositiveAvailableQuantity.HasValue
                                        ? Math.Min(result.PositiveAvailableQuantity.Value, childAvailableQuantity)
                                        : childAvailableQuantity;
                                }
                            }
                        }
                    }
                }
            }

            // A negative minimum is clamped to zero in a new result; only the show flag is carried
            // over from the accumulated one.
            if (!isCheckingQuantityForTransfer && result.PositiveAvailableQuantity != null && result.PositiveAvailableQuantity < 0)
            {
                return new ItemTemplateAvailableQuantityResult(
                    decimal.Zero,
                    null,
                    result.ShowItemTemplateSuitOrCompleteIfHasNotChildItemWithNegativeAvailableQuantity);
            }

            if (isCheckingQuantityForTransfer && negativeAvailableQuantityList.Any())
            {
                // Max picks the negative value closest to zero: from -4 and -2 it picks -2.
                result.NegativeAvailableQuantity = negativeAvailableQuantityList.Max();
            }

            return result;
        }

        private bool IsServiceTypeForciblyIncludedInComputation(bool isCheckingQuantityForTransfer,
            IEnumerable<ItemTemplateChildRelationInfo> itemTemplateChildRelationInfos,
            Dictionary<Guid, ItemTemplateAvailableQuantityInfo> itemTemplateAvailableQuantityInfoMap)
        {
            // Transfer mode never forces services in.
            if (isCheckingQuantityForTransfer)
            {
                return false;
            }

            foreach (var itemTemplateChildGuid in itemTemplateChildRelationInfos)
            {
                if (itemTemplateAvailableQuantityInfoMap.TryGetValue(itemTemplateChildGuid.ChildGuid,
                    out var itemTemplateAvailableQuantityHolder))
                {

                    // One Card or Product child is enough to stop forcing; children without an
                    // availability record are ignored, so a parent whose children are all missing
                    // from the map gets true.
                    if (itemTemplateAvailableQuantityHolder.Type.In(ItemTemplateTypeEnum.Card, ItemTemplateTypeEnum.Product))
                    {
                        return false;
                    }
                }
            }

            return true;
        }
    }
}
