/*
 * Backs the quantity, stock, warranty and purchase-price parts of an item template detail with
 * flags and titles. These are plain getters over the parent's Data and edit mode, so they never
 * raise changes themselves. OnParentViewModelPropertyChanged and HandleDataChange raise those
 * changes when the parent's edit mode, Data, reverse-charge flag or available quantity changes.
 * The warranty unit setter writes straight into the parent's Data and raises its own change and
 * that of the dependent length visibility.
 */
using System;
using System.Collections.Generic;
using MvvmCross.Commands;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Extensions;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using Velsara.Common.Util;

namespace Pohoda.Core.ViewModels.ItemTemplates
{
    public class ItemTemplateDetailChildViewModel
        : ChildViewModelBase<ItemTemplateViewModel>
    {
        /// <summary>
        /// Filled on the first read of WarrantyUnitEnumList and reused afterwards.
        /// </summary>
        private List<WarrantyUnitEnum> warrantyUnitEnumList;

        #region Properties

        /// <summary>
        /// Celkové množství se zobrazuje jen pro druhy ST_CARD, ST_SERVICE a ST_PRODUCT.
        /// </summary>
        public bool IsQuantityVisible
        {
            get
            {
                // Returns false when no template is loaded.
                if (this.Parent.Data == null)
                {
                    return false;
                }

                return this.Parent.Data.Type.In(ItemTemplateTypeEnum.Card, ItemTemplateTypeEnum.Service, ItemTemplateTypeEnum.Product);
            }
        }

        public bool IsQuantityEditable
        {
            get
            {
                var product = this.Parent.Data;
                // True only when Data exists, its registration number type does not report a
                // registration number, and the parent is in edit mode. The view is told again of
                // this value when IsInEditMode or Data changes.
                return product != null && !product.RegistrationNumberType.HasRegistrationNumber() && this.Parent.IsInEditMode;
            }
        }

        /// <summary>
        /// Objednané množství se nezobrazuje pro druh zboží ST_TEXT.
        /// </summary>
        public bool IsOrderedQuantityVisible => this.Parent.Data?.Type != ItemTemplateTypeEnum.Text;

        /// <summary>
        /// Dostupné množství se nezobrazuje pro druh zboží ST_TEXT.
        /// U ST_CARD, ST_SERVICE a ST_PRODUCT se vždy zobrazuje.
        /// U zboží druhu ST_COMPLET a ST_SUITE se zobrazuje pouze tehdy, pokud je navázáno na nějakou sklad.
        /// </summary>
        public bool IsAvailableQuantityVisible
        {
            get
            {
                if (this.Parent.Data == null)
                {
                    return false;
                }

                // Card, Service and Product show availability whether or not a device quantity is
                // known.
                if (this.Parent.Data.Type.In(ItemTemplateTypeEnum.Card, ItemTemplateTypeEnum.Service, ItemTemplateTypeEnum.Product))
                {
                    return true;
                }

                if (this.Parent.Data.Type.In(ItemTemplateTypeEnum.Complet, ItemTemplateTypeEnum.Suite))
                {
                    // A Suite with AvailableQuantityOnDevice = null is hidden, and the same Suite
                    // with 5 is shown. HandleDataChange raises this flag again when that quantity
                    // changes.
                    return this.Parent.Data.AvailableQuantityOnDevice.HasValue;
                }

                return false;
            }
        }

        public IMvxAsyncCommand AvailableQuantityIconCommand
        {
            get
            {
                // Each read of the property builds a new command, which shows an info alert about
                // how the status is calculated.
                return new MvxAsyncCommand(() =>
                {
                    return this.UserInteractionService.ShowAlertDialogAsync(SharedStrings.Info, SharedStrings.StatusIsCalculatedFromTheLastSynchronizationOfAllDataWithPOHODA);
                });
            }
        }

        public string QuantityAndStateSectionTitle
        {
            get
            {
                // The title follows IsQuantityVisible, so it is raised together with that flag
                // when Data changes.
                if (this.IsQuantityVisible)
                {
                    return SharedStrings.ItemTemplateQuantityAndState;
                }
                else
                {
                    return SharedStrings.ItemTemplateQuantity;
                }
            }
        }

        /// <summary>
        /// ??= builds the list of all enum values only on the first read and then keeps it in the
        /// field.
        /// </summary>
        public List<WarrantyUnitEnum> WarrantyUnitEnumList => this.warrantyUnitEnumList ??= EnumHelper.GetEnumValuesAsList<WarrantyUnitEnum>();

        public WarrantyUnitEnum SelectedWarrantyUnit
        {
            get => this.Parent.Data.WarrantyUnit;
            set
            {
                this.Parent.Data.WarrantyUnit = value;
                // Choosing NotDefined or None also clears the stored length to null, so no length
                // is left without a unit.
                if (value.In(WarrantyUnitEnum.NotDefined, WarrantyUnitEnum.None))
                {
                    this.Parent.Data.WarrantyLength = null;
                }

                this.RaisePropertyChanged(nameof(this.SelectedWarrantyUnit));
                // Raised here because the visibility below is derived from SelectedWarrantyUnit.
                this.RaisePropertyChanged(nameof(this.IsWarrantyLengthVisible));
            }
        }

        public bool IsWarrantyLengthVisible => this.SelectedWarrantyUnit.NotIn(WarrantyUnitEnum.NotDefined, WarrantyUnitEnum.None);

        /// <summary>
        /// Constant false, so the field is never editable from this view.
        /// </summary>
        public bool IsWeightedPurchasePriceEditable => false;

        public bool IsWeightedPurchasePriceVisible => this.Parent.Data?.Type != ItemTemplateTypeEnum.Text;

        public bool IsPurchaseVatRateEditable
        {
            // Requires the parent's combined edit-mode and sync-date check and no purchase reverse
            // charge. It is raised again on changes to IsInEditMode, Data or
            // PurchaseReverseCharge.
            get => this.Parent.IsInEditModeAndPhSyncDateIsNull && !this.Parent.Data.PurchaseReverseCharge;
        }

        public IMvxAsyncCommand SyncDataNeededCommand
        {
            get
            {
                // Each read builds a new command that shows an alert with an empty title.
                return new MvxAsyncCommand(() => this.UserInteractionService.ShowAlertDialogAsync(string.Empty, SharedStrings.SynchronizeDataWithPohodaForCorrectItemTemplateWeightedPurchasePrice));
            }
        }

        #endregion Properties

        public override void HandleDataChange(ParentDataChanged message)
        {
            // nameof here yields only "AvailableQuantityOnDevice", so any data change message with
            // that property name triggers the refresh.
            if (message.Property == nameof(this.Parent.Data.AvailableQuantityOnDevice))
            {
                this.RaisePropertyChanged(nameof(this.IsAvailableQuantityVisible));
            }
        }

        public override void HandleParentChange(ParentDataObjectChanged message)
        {
            var newData = message.Sender;
            var oldData = this.Parent;
        }

        public override void OnParentViewModelPropertyChanged(System.ComponentModel.PropertyChangedEventArgs args)
        {
            base.OnParentViewModelPropertyChanged(args);
            // The case labels are matched against the bare property names that nameof yields, e.g.
            // "PurchaseReverseCharge", not full paths.
            switch (args.PropertyName)
            {
                case nameof(this.Parent.IsInEditMode):
                    {
                        this.RaisePropertyChanged(nameof(this.IsQuantityEditable));
                        this.RaisePropertyChanged(nameof(this.IsPurchaseVatRateEditable));
                        break;
                    }
                case nameof(this.Parent.Data):
                    {
                        // A new Data object can change the type, registration and reverse-charge
                        // values, so every flag derived from them is raised.
                        this.RaisePropertyChanged(nameof(this.IsQuantityVisible));
                        this.RaisePropertyChanged(nameof(this.IsAvailableQuantityVisible));
                        this.RaisePropertyChanged(nameof(this.QuantityAndStateSectionTitle));
                        this.RaisePropertyChanged(nameof(this.IsOrderedQuantityVisible));
                        this.RaisePropertyChanged(nameof(this.IsQuantityEditable));
                        this.RaisePropertyChanged(nameof(this.IsPurchaseVatRateEditable));

                        break;
                    }
                case nameof(this.Parent.Data.PurchaseReverseCharge):
                    {
                        this.RaisePropertyChanged(nameof(this.IsPurchaseVatRateEditable));
                        break;
                    }
            }
        }
    }
}
