/*
 * Snapshot of an item template's stock figures, copied from an ItemTemplate, plus a derived
 * quantity for use on the device. The derived value is not stored. Each read resolves
 * IItemTemplateCalculationService from the MvvmCross container and computes it from the three
 * quantity fields.
 */
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Services.Calculations.ItemTemplate;
using System;

namespace Pohoda.Core.DataTypes
{
    public class ItemTemplateAvailableQuantityInfo
    {
        /// <summary>
        /// Throws NullReferenceException when itemTemplate is null. The copied values are fixed, so
        /// later changes to the template do not show in this snapshot.
        /// </summary>
        public static ItemTemplateAvailableQuantityInfo CreateFromItemTemplate(ItemTemplate itemTemplate)
        {
            return new ItemTemplateAvailableQuantityInfo
            {
                Guid = itemTemplate.Guid,
                RootWarehouseDivisionGuid = itemTemplate.RootWarehouseDivisionGuid,
                Type = itemTemplate.Type,
                AvailableQuantityOnDevice = itemTemplate.AvailableQuantityOnDevice,
                PhReservedQuantity = itemTemplate.PhReservedQuantity,
                ComplaintQuantity = itemTemplate.ComplaintQuantity
            };
        }

        public Guid Guid { get; set; }

        public Guid? RootWarehouseDivisionGuid { get; set; }

        public ItemTemplateTypeEnum Type { get; set; }

        public decimal? AvailableQuantityOnDevice { get; set; }

        public decimal? PhReservedQuantity { get; set; }

        public decimal? ComplaintQuantity { get; set; }

        /// <summary>
        /// Needs the IoC container to be set up before it is read; null quantities are passed to
        /// the service unchanged.
        /// </summary>
        public decimal? AvailableQuantityOnDeviceForUse =>
            Mvx.IoCProvider.Resolve<IItemTemplateCalculationService>().ComputeAvailableQuantityOnDeviceForUse(
                AvailableQuantityOnDevice,
                PhReservedQuantity,
                ComplaintQuantity);

        /// <summary>
        /// All six properties are value types, so the clone is fully independent of the original.
        /// </summary>
        public ItemTemplateAvailableQuantityInfo Clone()
        {
            return new ItemTemplateAvailableQuantityInfo
            {
                Guid = Guid,
                Type = Type,
                RootWarehouseDivisionGuid = RootWarehouseDivisionGuid,
                AvailableQuantityOnDevice = AvailableQuantityOnDevice,
                PhReservedQuantity = PhReservedQuantity,
                ComplaintQuantity = ComplaintQuantity
            };
        }
    }
}
