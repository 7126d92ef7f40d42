/*
 * Adapts the shared accountable-document detail panel to sale vouchers. It hides the Ks and Vs
 * fields and shows order number and date only while the parent is a sale voucher. Order, contract,
 * activity and centre editing is locked once the voucher is printed on the eKasa printer or
 * refunded. It watches parent and own property changes to re-raise visibility, refresh terminal
 * payment status and reload rounding lists. Under Slovak locale it narrows the VAT and document
 * rounding choices.
 */
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.Util;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using Velsara.Calculations.Rounding.Enums;
using Velsara.Common.Extensions;
using Velsara.Terminals.Enums;
using Velsara.Terminals.Exceptions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Pohoda.Core.ViewModels.Documents.SaleVoucher
{
    public class SaleVoucherDetailChildViewModel : AccountableDocumentDetailChildViewModelBase<DataModels.Documents.SaleVoucher, SaleVoucherItem, SaleVoucherViewModel, SaleVoucherNumericalSerie, DataFactory.SaleVoucherFactory, SaleVoucherItemViewModel>
    {
        /// <summary>
        /// Name of the header's payment type property. It is compared against names passed to this
        /// view model's OnPropertyChanged, so a change under that name reloads the document
        /// rounding list.
        /// </summary>
        private readonly string selectedPaymentTypePropertyName = nameof(SaleVoucherHeaderChildViewModel.SelectedPaymentType);

        #region Property

        public override bool ShowKs => false;

        public override bool ShowVs => false;

        public override bool IsOrderNumberVisible => Parent.IsSaleVoucher;
        public override bool IsOrderDateVisible => Parent.IsSaleVoucher;

        public override bool IsRoundingEditable
        {
            get
            {
                // Rounding stays editable only when the base allows it, the parent is a sale
                // voucher not printed on the eKasa printer, and no payment has a terminal status
                // of InProgress or CancelPayment. While Data is null, the ?? true makes the result
                // false, so rounding is read-only.
                if (base.IsRoundingEditable && Parent.IsSaleVoucher && !Parent.IsPrintedOnEkasaPrinter)
                {
                    return !(Parent.Data?.SaleVoucherPayments.Any(x => x.PaymentTerminalStatus.In(PaymentTerminalStatusEnum.InProgress, PaymentTerminalStatusEnum.CancelPayment)) ?? true);
                }
                return false;
            }
        }

        public override bool IsNumberOrderEditable
        {
            // The order number, order date, contract, activity and centre editors all share this
            // rule: the base permission, then blocked once the voucher is printed on the eKasa
            // printer or refunded.
            get { return base.IsNumberOrderEditable && !Parent.IsPrintedOnEkasaPrinter && !Parent.IsSaleVoucherRefunded; }
        }

        public override bool IsDateOrderEditable
        {
            get { return base.IsDateOrderEditable && !Parent.IsPrintedOnEkasaPrinter && !Parent.IsSaleVoucherRefunded; }
        }

        public override bool IsContractEditable
        {
            get { return base.IsContractEditable && !Parent.IsPrintedOnEkasaPrinter && !Parent.IsSaleVoucherRefunded; }
        }

        public override bool IsActivityEditable
        {
            get { return base.IsActivityEditable && !Parent.IsPrintedOnEkasaPrinter && !Parent.IsSaleVoucherRefunded; }
        }

        public override bool IsCentreEditable
        {
            get { return base.IsCentreEditable && !Parent.IsPrintedOnEkasaPrinter && !Parent.IsSaleVoucherRefunded; }
        }

        #endregion Property

        #region Override

        public override void OnParentViewModelPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnParentViewModelPropertyChanged(args);

            // Visibility of order number and date follows IsSaleVoucher, so both are re-raised
            // when the parent switches it.
            if (args.PropertyName.Equals(nameof(SaleVoucherViewModel.IsSaleVoucher)))
            {
                RaisePropertyChanged(nameof(IsOrderNumberVisible));
                RaisePropertyChanged(nameof(IsOrderDateVisible));
            }
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);
            // A centre change recomputes the terminal status for the header's current payment type
            // and the new centre; this is skipped until the header view model exists.
            if (args.PropertyName.Equals(nameof(SelectedCentre)) && Parent.HeaderViewModel != null)
            {
                Parent.UpdatePaymentTerminalStatusByPaymentType(Parent.HeaderViewModel.SelectedPaymentType.Guid, SelectedCentre.Guid);
            }

            if (args.PropertyName.Equals(selectedPaymentTypePropertyName))
            {
                LoadDocumentRoundingTypeList();
            }
        }

        protected override bool ShouldSetRoundingInfoOnDataChange(ParentDataChanged e)
        {
            // Besides the base triggers, a change of SaleVoucherType also reapplies the rounding
            // info.
            return base.ShouldSetRoundingInfoOnDataChange(e) || e.Property == nameof(DataModels.Documents.SaleVoucher.SaleVoucherType);
        }

        protected override void LoadVatRoundingTypeList()
        {
            // Under Slovak locale the VAT list offers None plus, when the document already stores
            // a nonzero RoundingVAT, that stored value cast to the enum. For example, RoundingVAT
            // of 0 or null leaves just None.
            if (ApplicationLocale.IsSlovak)
            {
                var vatRoundingTypeList = new List<SupportedVatRoundingTypeEnum>
                {
                    SupportedVatRoundingTypeEnum.None
                };

                if (Parent?.Data?.RoundingVAT != null && Parent?.Data?.RoundingVAT != 0)
                {
                    var roundingType = (SupportedVatRoundingTypeEnum) Enum.ToObject(typeof(SupportedVatRoundingTypeEnum),
                        Parent.Data.RoundingVAT);
                    // Inserting at index 1 keeps None first in the list.
                    vatRoundingTypeList.Insert(1, roundingType);
                }

                VatRoundingTypeList = vatRoundingTypeList;
            }
            else
            {
                base.LoadVatRoundingTypeList();
            }
        }

        protected override void LoadDocumentRoundingTypeList()
        {
            // Slovak locale restricts document rounding to None and Math5Cent, whatever the
            // payment type; other locales fall back to the base list.
            if (ApplicationLocale.IsSlovak)
            {
                var documentRoundingTypeList = new List<SupportedDocumentRoundingTypeEnum>
                {
                    SupportedDocumentRoundingTypeEnum.None, SupportedDocumentRoundingTypeEnum.Math5Cent
                };
                DocumentRoundingTypeList = documentRoundingTypeList;
                return;
            }

            base.LoadDocumentRoundingTypeList();
        }

        #endregion Override
    }
}
