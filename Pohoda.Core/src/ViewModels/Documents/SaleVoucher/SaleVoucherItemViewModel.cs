/*
 * Backs the editing of one sale voucher line and manages the ItemEkasa record that a line carries
 * when it is a return. A negative quantity makes the line a return: PrepareItemEkasaIfNeeded
 * creates ItemEkasa through SaleVoucherItemFactory, and a non-negative quantity, or a negative
 * unit price, clears its return fields. The view model keeps one subscription to the current
 * ItemEkasa in saleVoucherItemEkasa, so edits to the return type or the canceled voucher number
 * re-raise the two editability flags, which lock each other. ItemEkasa also goes through state
 * backup and restore, and into the OldData snapshot that ResetOldData copies back.
 */
using MvvmCross.ViewModels;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.Extensions;
using Pohoda.Core.Util;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using System.Collections.Generic;

namespace Pohoda.Core.ViewModels.Documents.SaleVoucher
{
    public class SaleVoucherItemViewModel : DocumentItemViewModelBase<DataModels.Documents.SaleVoucher, SaleVoucherItem, SaleVoucherFactory>
    {
        /// <summary>
        /// The ItemEkasa instance this view model is subscribed to, kept so the handler can be
        /// detached when Data or its ItemEkasa is replaced.
        /// </summary>
        private SaleVoucherItemEkasa saleVoucherItemEkasa;
        #region Properties

        private List<EkasaReturnType> ekasaReturnTypeList;

        public override List<EkasaReturnType> EkasaReturnTypeList
        {
            get
            {
                if (!AppFeatureDetection.IsFiscalModuleSupported)
                {
                    return null;
                }

                // Returns null when the fiscal module is unsupported; otherwise builds the list of
                // enum values on first read and caches it in ekasaReturnTypeList.
                return ekasaReturnTypeList ?? (ekasaReturnTypeList = EnumHelper.GetEnumValuesAsList<EkasaReturnType>());
            }
        }

        private bool AreEkasaRelatedFieldsEditable
        {
            // True only in edit mode for a line with negative quantity and non-negative unit
            // price, e.g. quantity -2 at price 10; with Data null the lifted comparisons are
            // false, so the result is false.
            get { return IsInEditMode && Data?.Quantity < 0 && Data?.UnitPrice >= 0; }
        }

        public override bool IsEkasaRefIdEditable
        {
            // The reference id is editable only while no return type is chosen; a null ItemEkasa
            // makes the comparison with None false.
            get { return AreEkasaRelatedFieldsEditable && Data?.ItemEkasa?.ReturnType == EkasaReturnType.None; }
        }

        public override bool IsReturnTypeEditable
        {
            // The return type can be chosen only while the canceled voucher number is null or
            // white space; the == true turns the null from a missing ItemEkasa into false.
            get { return AreEkasaRelatedFieldsEditable && Data?.ItemEkasa?.CanceledSaleVoucherNumber.IsNullOrWhiteSpace() == true; }
        }

        #endregion

        public override List<PriceType> PriceTypes => PriceType.ItemsWithoutReverseCharge;

        public string RefundedQuantityTitle => SharedStrings.RefundedQuantity;

        /// <summary>
        /// Shown only when the line carries a refunded quantity.
        /// </summary>
        public override bool IsRefundedQuantityVisible => Data.RefundedQuantity != null;

        /// <summary>
        /// This flag and the next three lock the VAT rate, unit price, price type and discount of a
        /// line that refunds another document item, on top of the base rules.
        /// </summary>
        public override bool IsVatRateEditable => base.IsVatRateEditable && Data.RefundedDocumentItemGuid == null;

        public override bool IsUnitPriceEditable => base.IsUnitPriceEditable && Data.RefundedDocumentItemGuid == null;

        public override bool IsPriceTypeEditable => base.IsPriceTypeEditable && Data.RefundedDocumentItemGuid == null;

        public override bool IsDiscountPercentageEditable => base.IsDiscountPercentageEditable && Data.RefundedDocumentItemGuid == null;

        protected override void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);

            // A newly assigned Data needs its ItemEkasa prepared and the subscription moved to
            // that ItemEkasa; the flags are raised because all of them read Data.
            if (args.PropertyName.Equals(nameof(Data)))
            {
                PrepareItemEkasaIfNeeded();
                RegisterItemEkasaOnPropertyChanged();
                RaisePropertyChanged(nameof(IsReturnTypeEditable));
                RaisePropertyChanged(nameof(IsEkasaRefIdEditable));
                RaisePropertyChanged(nameof(IsRefundedQuantityVisible));
            }

            if (args.PropertyName.Equals(nameof(IsInEditMode)))
            {
                RaisePropertyChanged(nameof(IsReturnTypeEditable));
                RaisePropertyChanged(nameof(IsEkasaRefIdEditable));
            }
        }

        protected override void _data_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs eP)
        {
            base._data_PropertyChanged(sender, eP);

            // A replaced ItemEkasa needs a fresh subscription; returning skips the remaining
            // checks, which test other property names.
            if (eP.PropertyName.Equals(nameof(Data.ItemEkasa)))
            {
                RegisterItemEkasaOnPropertyChanged();
                return;
            }

            // A change of quantity or unit price can turn the line into a return or out of one, so
            // ItemEkasa is created or its return fields cleared.
            if (eP.PropertyName.In(nameof(Data.Quantity), nameof(Data.UnitPrice)))
            {
                PrepareItemEkasaIfNeeded();
                return;
            }

            if (eP.PropertyName.Equals(nameof(IsInEditMode)))
            {
                RaisePropertyChanged(nameof(IsReturnTypeEditable));
                RaisePropertyChanged(nameof(IsEkasaRefIdEditable));
            }
        }

        private void PrepareItemEkasaIfNeeded()
        {
            // Creation runs before clearing, so a line that has just turned negative gets its
            // record before the clearing rule is checked; the flags are raised last because
            // quantity, price or ItemEkasa may have changed.
            CreateItemEkasaIfNeeded();
            ClearItemEkasaPropertiesIfNeeded();
            RaisePropertyChanged(nameof(IsReturnTypeEditable));
            RaisePropertyChanged(nameof(IsEkasaRefIdEditable));
        }

        private void CreateItemEkasaIfNeeded()
        {
            // Only a negative-quantity line that has no ItemEkasa yet is handed to the factory.
            if (Data != null && Data.Quantity < 0 && Data.ItemEkasa == null)
            {
                SaleVoucherItemFactory factory = new SaleVoucherItemFactory();
                factory.AddItemEkasaIfSupported(Data);
            }
        }

        private void ClearItemEkasaPropertiesIfNeeded()
        {
            // Clears return data when the line is not a return: quantity 0 or more, or quantity
            // and unit price both negative (e.g. -1 at -5); quantity -1 at price 5 keeps it. A
            // null Data makes every comparison false, so nothing is touched.
            if ((Data?.Quantity >= 0 || (Data?.Quantity < 0 && Data?.UnitPrice < 0)) && Data?.ItemEkasa != null)
            {
                Data.ItemEkasa.CanceledSaleVoucherNumber = null;
                Data.ItemEkasa.ReturnType = EkasaReturnType.None;
            }
        }

        // PropertyChanged is not called when property of ItemEkasa changes, so it has to be registered manually
        private void RegisterItemEkasaOnPropertyChanged()
        {
            // Detaching from the previously tracked record first keeps a single handler attached
            // and stops a replaced ItemEkasa from raising flags here; Data must be non-null, since
            // Data.ItemEkasa is read directly below.
            if (saleVoucherItemEkasa != null)
            {
                saleVoucherItemEkasa.PropertyChanged -= SaleVoucherItemEkasaOnPropertyChanged;
            }

            saleVoucherItemEkasa = Data.ItemEkasa;

            if (saleVoucherItemEkasa != null)
            {
                saleVoucherItemEkasa.PropertyChanged += SaleVoucherItemEkasaOnPropertyChanged;
            }
        }

        private void SaleVoucherItemEkasaOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The two flags lock each other: a canceled voucher number locks the return type and a
            // return type locks the reference id, so each change re-raises the other field's flag.
            if (e.PropertyName.Equals(nameof(SaleVoucherItemEkasa.CanceledSaleVoucherNumber)))
            {
                RaisePropertyChanged(nameof(IsReturnTypeEditable));
                return;
            }

            if (e.PropertyName.Equals(nameof(SaleVoucherItemEkasa.ReturnType)))
            {
                RaisePropertyChanged(nameof(IsEkasaRefIdEditable));
            }
        }

        protected override void BackupState(IMvxBundle bundle)
        {
            base.BackupState(bundle);

            // Saved under their property names so RestoreState reads them back under the same
            // keys.
            bundle.WriteValue(nameof(Data.ItemEkasa), Data.ItemEkasa);
            bundle.WriteValue(nameof(Data.ItemEkasaGuid), Data.ItemEkasaGuid);
        }

        protected override void RestoreState(IMvxBundle bundle)
        {
            base.RestoreState(bundle);

            // The current values serve as defaults when the bundle lacks a key.
            Data.ItemEkasa = bundle.ReadValue(nameof(Data.ItemEkasa), Data.ItemEkasa);
            Data.ItemEkasaGuid = bundle.ReadValue(nameof(Data.ItemEkasaGuid), Data.ItemEkasaGuid);
        }

        protected override void LoadOldInfo()
        {
            base.LoadOldInfo();

            // With no ItemEkasa there is nothing extra to snapshot, and OldData.ItemEkasa is left
            // as the base call left it.
            if (Data.ItemEkasa == null)
            {
                return;
            }

            // A new object is built so later edits to Data.ItemEkasa do not change the snapshot.
            OldData.ItemEkasa = new SaleVoucherItemEkasa
            {
                Guid = Data.ItemEkasa.Guid,
                ReturnType = Data.ItemEkasa.ReturnType,
                CanceledSaleVoucherNumber = Data.ItemEkasa.CanceledSaleVoucherNumber,
            };
            OldData.ItemEkasaGuid = Data.ItemEkasaGuid;
        }

        public override void ResetOldData()
        {
            base.ResetOldData();

            // With no snapshot the current ItemEkasa is kept; otherwise the snapshot object itself
            // becomes Data.ItemEkasa.
            if (OldData.ItemEkasa == null)
            {
                return;
            }

            Data.ItemEkasa = OldData.ItemEkasa;
            Data.ItemEkasaGuid = OldData.ItemEkasaGuid;
        }
    }
}
