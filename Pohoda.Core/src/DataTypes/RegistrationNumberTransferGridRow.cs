/*
 * Extends the registration number grid row for transfer pickers with the item template code and
 * name, warehouse, prices, registration number type and a single-selection flag. Whether the
 * quantity may be edited is derived from the type, the row's Guid and the selection mode. Every
 * setter that feeds that rule also raises CanEditQuantity, and the notification override adds it
 * after any Guid notification. The normalized name fields are plain properties filled by the
 * caller, not derived here.
 */
namespace Pohoda.Core.DataTypes
{
    using System;
    using System.Threading.Tasks;
    using Pohoda.Core.DataModels.Enums;
    using Pohoda.Core.Extensions;
    using Velsara.Common.Extensions;

    public class RegistrationNumberTransferGridRow : RegistrationNumberGridRow
    {
        private string itemTemplateCode;
        private string itemTemplateName;
        private RegistrationNumberType registrationNumberType;
        private string warehouseName;
        private decimal price;
        private decimal purchasePrice;
        private bool singleSelectionMode;

        /// <summary>
        /// Set independently of Name and raises no notification.
        /// </summary>
        public string NameNormalized { get; set; }

        public string ItemTemplateCode
        {
            get => itemTemplateCode;
            set
            {
                if (itemTemplateCode == value)
                {
                    return;
                }

                itemTemplateCode = value;
                RaisePropertyChanged(nameof(ItemTemplateCode));
            }
        }

        public string ItemTemplateName
        {
            get => itemTemplateName;
            set
            {
                if (itemTemplateName == value)
                {
                    return;
                }

                itemTemplateName = value;
                RaisePropertyChanged(nameof(ItemTemplateName));
            }
        }

        public string ItemTemplateNameNormalized { get; set; }

        public RegistrationNumberType RegistrationNumberType
        {
            get => registrationNumberType;
            set
            {
                if (registrationNumberType == value)
                {
                    return;
                }

                // IsSerialNumber, IsNotSerialNumber and CanEditQuantity all derive from the type,
                // so each is notified again along with it.
                registrationNumberType = value;
                RaisePropertyChanged(nameof(RegistrationNumberType));
                RaisePropertyChanged(nameof(IsSerialNumber));
                RaisePropertyChanged(nameof(IsNotSerialNumber));
                RaisePropertyChanged(nameof(CanEditQuantity));
            }
        }

        public string WarehouseName
        {
            get => warehouseName;
            set
            {
                if (warehouseName == value)
                {
                    return;
                }

                warehouseName = value;
                RaisePropertyChanged(nameof(WarehouseName));
            }
        }

        public Guid WarehouseDivisionRootId { get; set; }

        public decimal Price
        {
            get => price;
            set
            {
                if (price == value)
                {
                    return;
                }

                price = value;
                RaisePropertyChanged(nameof(Price));
            }
        }

        public decimal PurchasePrice
        {
            get => purchasePrice;
            set
            {
                if (purchasePrice == value)
                {
                    return;
                }

                purchasePrice = value;
                RaisePropertyChanged(nameof(PurchasePrice));
            }
        }

        public bool IsSerialNumber => RegistrationNumberType.IsSerialNumber();

        public bool IsNotSerialNumber => !IsSerialNumber;

        public bool SingleSelectionMode
        {
            get => singleSelectionMode;
            set
            {
                if (singleSelectionMode == value)
                {
                    return;
                }

                singleSelectionMode = value;
                RaisePropertyChanged(nameof(SingleSelectionMode));
                // Single selection is part of the edit rule for serial rows, so CanEditQuantity is
                // notified again as well.
                RaisePropertyChanged(nameof(CanEditQuantity));
            }
        }

        /// <summary>
        /// Non-serial rows are always editable. A serial row is editable only while its Guid is
        /// empty and single selection is off. With an empty Guid and SingleSelectionMode false the
        /// result is true; turning single selection on makes it false.
        /// </summary>
        public bool CanEditQuantity => IsNotSerialNumber || (Guid.IsEmpty() && !SingleSelectionMode);

        /// <summary>
        /// The base notification goes out first. A Guid notification is then followed by
        /// CanEditQuantity, because that rule reads Guid, and the name check keeps other properties
        /// from triggering it.
        /// </summary>
        public override async Task RaisePropertyChanged(System.ComponentModel.PropertyChangedEventArgs changedArgs)
        {
            await base.RaisePropertyChanged(changedArgs);
            if (changedArgs.PropertyName == nameof(RegistrationNumberGridRow.Guid))
            {
                await RaisePropertyChanged(nameof(CanEditQuantity));
            }
        }
    }
}
