/*
 * Header view model for a sale voucher. It keeps the header's payment type selection in step with
 * the voucher's payment rows. It locks header fields once the voucher is printed on the eKasa
 * printer, refunded, or has a terminal payment in Success or Connected state. Setting
 * SelectedPaymentType in edit mode writes the type into the first SaleVoucherPayment, refills
 * payment properties, marks the parent changed and may recalculate the received amount. Parent
 * property changes drive a reload of the payment type list when IsSaleVoucher flips. On Android
 * that reload does not set the selection; it arms previouslySelectedPaymentType so that the next
 * differing selection is redirected back to it.
 */
using MvvmCross;
using MvvmCross.ViewModels;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Services.Calculations.Documents;
using Pohoda.Core.Util;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using Velsara.Terminals.Enums;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using Pohoda.Core.Services.ViewModelServices;
using Pohoda.Core.Extensions;
using Pohoda.Core.Constants;

namespace Pohoda.Core.ViewModels.Documents.SaleVoucher
{
    public class SaleVoucherHeaderChildViewModel : AccountableDocumentHeaderChildViewModel<DataModels.Documents.SaleVoucher, SaleVoucherItem, SaleVoucherViewModel, SaleVoucherNumericalSerie, SaleVoucherFactory, SaleVoucherItemViewModel>
    {
        ///<summary>
        /// Variable for preventing push PaymentType that was being edited back at the second try of selecting the same
        /// PaymentType (when was just selecting and not editing)
        ///</summary>
        private PaymentType previouslySelectedPaymentType;

        /// <summary>
        /// When false, the SelectedPaymentType setter keeps the incoming value even if a remembered
        /// type is armed, and leaves that remembered type in place.
        /// </summary>
        public bool IsEnabledCheckPreviouslySelectedPaymentType { get => isEnabledCheckPreviouslySelectedPaymentType; set { if (value == isEnabledCheckPreviouslySelectedPaymentType) return; isEnabledCheckPreviouslySelectedPaymentType = value; } }

        /// <summary>
        /// Resolved from the MvvmCross IoC container on first access and cached in the backing
        /// field; the calculation service below works the same way.
        /// </summary>
        protected SaleVoucherPaymentService SaleVoucherPaymentService => saleVoucherPaymentService ?? (saleVoucherPaymentService = Mvx.IoCProvider.Resolve<SaleVoucherPaymentService>());
        private SaleVoucherPaymentService saleVoucherPaymentService;

        protected SaleVoucherCalculationService SaleVoucherCalculationService => saleVoucherCalculationService ?? (saleVoucherCalculationService = Mvx.IoCProvider.Resolve<SaleVoucherCalculationService>());
        private SaleVoucherCalculationService saleVoucherCalculationService;

        private bool isEnabledCheckPreviouslySelectedPaymentType = true;

        public override bool ShowVatPayer => false;

        public override bool ShowDeliveryAddress => false;

        protected override bool IsDeliveryAddressVisible => false;

        /// <summary>
        /// The business partner is shown only while the parent reports IsSaleVoucher.
        /// </summary>
        public override bool IsBusinessPartnerVisible => Parent.IsSaleVoucher;

        public override bool IsBusinessPartnerEditable => base.IsBusinessPartnerEditable && !Parent.IsPrintedOnEkasaPrinter && !Parent.IsSaleVoucherRefunded;

        public override bool IsDocumentDateEditable => base.IsDocumentDateEditable && !Parent.IsPrintedOnEkasaPrinter && !Parent.IsSaleVoucherRefunded;

        /// <summary>
        /// Requires exactly one row in the payment list, because the setter only ever writes the
        /// first payment row; with no rows or several rows the header selection is locked.
        /// </summary>
        public override bool IsPaymentTypeEditable => base.IsPaymentTypeEditable && Parent.PaymentListViewModel?.Items?.Count == 1 && !IsPaymentTerminalStatusInSuccessState && !Parent.IsPrintedOnEkasaPrinter && !Parent.IsSaleVoucherRefunded;

        public override bool IsDocumentTextEditable => base.IsDocumentTextEditable && !Parent.IsPrintedOnEkasaPrinter && !Parent.IsSaleVoucherRefunded;

        /// <summary>
        /// With payment terminal status Unknown, or in communication, the card cannot be blocked at the terminal
        /// and this could lead to inconsistent state of payment and sales voucher if user modify the PaymentType
        /// (for example the card could be blocked without created payment items)
        /// </summary>
        public bool IsPaymentTerminalStatusInSuccessState => Parent.Data?.SaleVoucherPayments.Any(x => x.PaymentTerminalStatus.In(PaymentTerminalStatusEnum.Success, PaymentTerminalStatusEnum.Connected)) == true;

        /// <summary>
        /// Besides storing the selection, the setter creates or retypes the first payment row and
        /// triggers recalculation, so assigning it has side effects on the document.
        /// </summary>
        public override PaymentType SelectedPaymentType
        {
            get => selectedPaymentType;
            set
            {
                // With no document, a null value or the same value, nothing changes, and the
                // remembered type is dropped so it cannot redirect a later selection.
                if (Parent.Data == null || value == null || selectedPaymentType == value)
                {
                    previouslySelectedPaymentType = null;
                    return;
                }

                // Redirect armed by ReselectPaymentType. If type A was remembered and a different
                // type B arrives, A is stored instead and the memory is cleared, so this happens
                // at most once per arming.
                if (previouslySelectedPaymentType != null && IsEnabledCheckPreviouslySelectedPaymentType)
                {
                    value = previouslySelectedPaymentType;
                    previouslySelectedPaymentType = null;
                }

                selectedPaymentType = value;

                // Outside edit mode only the field changes and is announced; payment rows,
                // WasChanged and amounts are left untouched.
                if (!Parent.IsInEditMode)
                {
                    RaisePropertyChanged(nameof(SelectedPaymentType));
                    return;
                }

                // With no payment row yet, one is created from the selected type, with terminal
                // status DoNotSend and its name taken from the payment service.
                if (Parent.Data.SaleVoucherPayments.FirstOrDefault() == null)
                {
                    Parent.Data.SaleVoucherPayments.Add(new SaleVoucherPayment
                    {
                        Guid = Guid.NewGuid(),
                        SaleVoucherGuid = Parent.Data.Guid,
                        PaymentTypeGuid = selectedPaymentType.Guid,
                        ExchangeRate = selectedPaymentType.ExchangeRate,
                        ExchangeRateQuantity = selectedPaymentType.Quantity,
                        Name = SaleVoucherPaymentService.GetPaymentTypeName(selectedPaymentType.Guid),
                        PaymentTerminalStatus = PaymentTerminalStatusEnum.DoNotSend,
                        TicketValue = selectedPaymentType.TicketValue,
                    });
                }
                else if (Parent.Data.SaleVoucherPayments.Count >= 1 && Parent.Data.SaleVoucherPayments[0].PaymentTypeGuid != selectedPaymentType.Guid)
                {
                    // An existing first row is retyped in place only when its type differs. Its
                    // amounts and any further rows are kept, and here the name comes from the
                    // PaymentType itself.
                    Parent.Data.SaleVoucherPayments[0].Name = selectedPaymentType.Name;
                    Parent.Data.SaleVoucherPayments[0].PaymentTypeGuid = selectedPaymentType.Guid;
                    RaisePropertyChanged(nameof(DataModels.Documents.SaleVoucher.SaleVoucherPayments));
                }

                // WasChanged must be set before RecalculateAfterPaymentTypeChanged, which only
                // recalculates when it is true.
                Mvx.IoCProvider.Resolve<SaleVoucherService>().FillSaleVoucherPaymentPropertiesByParentDocument(Parent.Data);
                Parent.WasChanged = true;

                // Both the detail view model and this header announce the new selection.
                Parent.DetailViewModel?.RaisePropertyChanged(nameof(SelectedPaymentType));
                base.RaisePropertyChanged(nameof(SelectedPaymentType));
                RecalculateAfterPaymentTypeChanged();
            }
        }

        protected override void RecalculateAfterPaymentTypeChanged()
        {
            // The row is looked up by the selected type's Guid with First, which throws when no
            // row matches; in edit mode the setter has just written that Guid into the first row.
            if (Parent.WasChanged && IsSelectedPaymentTypeNeedToBeRecalculated())
            {
                SaleVoucherCalculationService.CalculateReceivedAmountForSaleVoucherPaymentType(Parent.Data, Parent.Data.SaleVoucherPayments.First(x => x.PaymentTypeGuid == SelectedPaymentType.Guid));
            }

            base.RecalculateAfterPaymentTypeChanged();
        }

        /// <summary>
        /// Decides whether the received amount of the selected payment row must be recalculated
        /// after a type change.
        /// </summary>
        private Boolean IsSelectedPaymentTypeNeedToBeRecalculated()
        {
            // The parent can suppress this recalculation together with document and VAT rounding
            // updates.
            if (Parent.SkipDocumentAndVatRoundingUpdate)
            {
                return false;
            }

            if (Parent.Data.SaleVoucherPayments == null)
            {
                return false;
            }

            // Ticket payment types always recalculate, whether the new type or the previous one
            // (previousPaymentType) is in TypesForTicket.
            if (SelectedPaymentType.GeneralPaymentTypeCode.In(GeneralPaymentTypeCodeEnum.TypesForTicket)
                || previousPaymentType != null && previousPaymentType.GeneralPaymentTypeCode.In(GeneralPaymentTypeCodeEnum.TypesForTicket))
            {
                return true;
            }

            // Otherwise recalculation happens only for a difference strictly between 0 and 1. For
            // example, a total of 100.40 against a received 100.00 gives 0.40 and recalculates;
            // differences of 0 or 1.00 and above do not.
            var amountDifference = Math.Abs(Parent.Data.TotalPriceWithVAT - Parent.Data.SaleVoucherPayments
                .First(x => x.PaymentTypeGuid == SelectedPaymentType.Guid).ReceivedAmountInHomeCurrency);

            return amountDifference > 0M && amountDifference < 1M;
        }

        /// <summary>
        /// All SaleVoucherType enum values, built once and cached.
        /// </summary>
        public List<SaleVoucherType> SaleVoucherTypeList => saleVoucherTypeList ?? (saleVoucherTypeList = EnumHelper.GetEnumValuesAsList<SaleVoucherType>());
        private List<SaleVoucherType> saleVoucherTypeList;

        public override Boolean ShowSaleVoucherType => true;

        /// <summary>
        /// Editable only while the document is editable and in edit mode, is new (empty Guid), a
        /// concept or a sale voucher, has no items, and is not printed. Null items make the count
        /// check false.
        /// </summary>
        public Boolean IsSaleVoucherTypeEditable =>
            Parent.IsEditable
            && Parent.IsInEditMode
            && (Parent.Data?.Guid.IsEmpty() == true || Parent.IsConcept || Parent.IsSaleVoucher)
            && Parent.ItemsViewModel?.Items?.Count == 0
            && !Parent.IsPrintedOnEkasaPrinter;

        /// <summary>
        /// A partner change only updates the payment type; there is no asynchronous work.
        /// </summary>
        public override Task OnBusinessPartnerChanged(BusinessPartner businessPartner)
        {
            UpdatePaymentTypeByBusinessPartner(businessPartner);
            return Task.CompletedTask;
        }

        public override Task SetCurrencyFromAddressBookByBusinessPartner(Boolean isFromStaticCache)
        {
            // Disabled because this logic cause currency to be set as it was previously selected
            // because child is for sale voucher not issued invoice
            return Task.CompletedTask;
        }

        /// <summary>
        /// Acts only when IsSaleVoucher differs from PreviousIsSaleVoucher.
        /// </summary>
        private async Task ReloadPaymentTypesIfNeeded()
        {
            if (Parent.PreviousIsSaleVoucher == Parent.IsSaleVoucher)
                return;

            // Leaving the sale voucher type trims payments to the first payment list item in both
            // the document and the list, zeroes the total, reloads types, then opens the payment
            // tab and starts editing that payment.
            if (!Parent.IsSaleVoucher)
            {
                var singlePayment = Enumerables.Create(Parent.PaymentListViewModel.Items.FirstOrDefault()).ToList();
                Parent.Data.SaleVoucherPayments = new List<SaleVoucherPayment>(singlePayment);
                Parent.PaymentListViewModel.Items = new MvxObservableCollection<SaleVoucherPayment>(singlePayment);
                Parent.Data.TotalPriceWithVAT = 0;
                ReloadPaymentTypes();
                Parent.ActivateTab(Parent.PaymentListViewModel.TabIndex);
                await Parent.PaymentListViewModel.EditFirstPayment();
            }
            else
            {
                ReloadPaymentTypes();
            }
        }

        /// <summary>
        /// Reloads the list and remembers the current type's Guid only if that type is still
        /// offered.
        /// </summary>
        public void ReloadPaymentTypes()
        {
            LoadPaymentTypeList();

            Guid? previouslySelectedPaymentTypeGuid = null;
            if (PaymentTypes.Exists(type => type.Guid == SelectedPaymentType.Guid))
            {
                previouslySelectedPaymentTypeGuid = SelectedPaymentType.Guid;
            }

            // Android arms a redirect instead of assigning; other platforms assign the first
            // payment's type, falling back to the first offered type.
            if (DevicePlatformDetection.IsAndroidPlatform)
            {
                ReselectPaymentType(previouslySelectedPaymentTypeGuid);
            }
            else
            {
                PreselectDefaultPaymentType();
            }
        }

        protected override void LoadPaymentTypeList()
        {
            // The offered types depend on the document and its first payment row.
            PaymentTypes = Parent.SaleVoucherViewModelService
                .LoadPaymentTypes(Parent.Data, Parent.Data?.SaleVoucherPayments.FirstOrDefault());
        }

        protected override void PreselectDefaultPaymentType()
        {
            SelectedPaymentType = Parent.Data?.SaleVoucherPayments.FirstOrDefault()?.GetPaymentType(PaymentTypes) ?? PaymentTypes.FirstOrDefault();
        }

        private void ReselectPaymentType(Guid? previouslySelectedPaymentTypeGuid)
        {
            var paymentType = PaymentTypes.Find(x => x.Guid == previouslySelectedPaymentTypeGuid) ?? PaymentTypes.FirstOrDefault();
            // Armed only when the chosen type has the current selection's Guid. If current type A
            // is still offered, A is remembered; if A is gone and B is first in the list, nothing
            // is armed.
            previouslySelectedPaymentType = paymentType?.Guid == SelectedPaymentType.Guid ? paymentType : null;
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);

            // On SelectedPaymentType notifications with a document, the first cash-considered row
            // is reset to DoNotSend unless a terminal payment is in Success or Connected state.
            // The parent then updates terminal status for the type and centre.
            if (args.PropertyName.Equals(nameof(SelectedPaymentType)) && Parent.Data != null)
            {
                if (!IsPaymentTerminalStatusInSuccessState)
                {
                    if (Parent.Data.SaleVoucherPayments.Any(x => x.HasCashConsideredPaymentType()))
                    {
                        Parent.Data.SaleVoucherPayments.Find(x => x.HasCashConsideredPaymentType()).PaymentTerminalStatus = PaymentTerminalStatusEnum.DoNotSend;
                    }
                }

                Parent.UpdatePaymentTerminalStatusByPaymentType(SelectedPaymentType.Guid, Parent.Data.CentreGuid);
            }
        }

        /// <summary>
        /// Runs from the parent's property change event; the awaited steps below execute in order
        /// for each notification.
        /// </summary>
        public override async void OnParentViewModelPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnParentViewModelPropertyChanged(args);

            if (args.PropertyName.Equals(nameof(Parent.IsSaleVoucher)))
            {
                await RaisePropertyChanged(nameof(IsBusinessPartnerVisible));
            }

            // Payment types are reloaded only while editing and not saving, and not for an unsaved
            // concept. Edit-mode or editability changes always refresh
            // IsSaleVoucherTypeEditable.
            if (!Parent.IsSavingInProgress && Parent.IsInEditMode && (!Parent.IsConcept || !Parent.Data?.Guid.IsEmpty() == true))
            {
                await ReloadPaymentTypesIfNeeded();
            }

            // Only edit mode or editability changes refresh the sale voucher type lock.
            if (args.PropertyName.In(nameof(Parent.IsInEditMode), nameof(Parent.IsEditable)))
            {
                await RaisePropertyChanged(nameof(IsSaleVoucherTypeEditable));
            }
        }

        protected override void UpdatePaymentTypeByBusinessPartner(BusinessPartner businessPartner)
        {
            // The current selection is replaced only when a type is found for the partner;
            // otherwise it stays as it is.
            var paymentType = FindPaymentTypeByBusinessPartner(businessPartner);

            if (paymentType != null)
            {
                SelectedPaymentType = paymentType;
            }
        }
    }
}
