/*
 * Backs the payment type detail screen. InitializeAsync loads the general payment type list and
 * then re-raises the computed name and default-flag properties, since their getters depend on that
 * list and on session defaults. Display names come from matching the entity's codes against the
 * list's keys; default flags compare the entity's Guid with the company's chosen defaults, falling
 * back to the first session payment type. A currency code is shown only for foreign-currency
 * payment types.
 */
using MvvmCross;
using Pohoda.Core.Constants;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.EntityService.Services.GeneralLists;
using Pohoda.Core.Extensions;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels.Messaging;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using Velsara.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
namespace Pohoda.Core.ViewModels.Settings
{
    public class PaymentTypeViewModel : EntityViewModelBase<PaymentType, NavigationParentItemDetail>
    {
        public override string Title { get { return SharedStrings.PaymentTypeActivityTitle; } }

       
        /// <summary>
        /// Empty until Data exists; otherwise the Value text of the general payment type whose Key
        /// equals GeneralPaymentTypeCode, or empty when none matches.
        /// </summary>
        public string PaymentTypeName
        {
            get
            {
                if (Data == null)
                {
                    return string.Empty;
                }

                return GetGeneralPaymentTypeName(Data.GeneralPaymentTypeCode);
            }
        }

        /// <summary>
        /// Filled in InitializeAsync; GetGeneralPaymentTypeName reads it for both name properties.
        /// </summary>
        private List<GeneralPaymentType> GeneralPaymentTypes { get; set; }

        /// <summary>
        /// True when this entity is the company default as resolved by GetDefaultPaymentType,
        /// including its fallback to the first session entry; false while Data is null.
        /// </summary>
        public bool IsDefaultPaymentTypeFromCompanySettings  
        {
            get
            {
                if (Data != null)
                {
                    var defaultPaymentType = GetDefaultPaymentType();
                    return Data.Guid == defaultPaymentType.Guid;
                }

                return false;
            }
        }

        /// <summary>
        /// Same comparison for the sale-voucher default: if the company's sale-voucher Guid matches
        /// no session payment type, the first session entry counts as default and only that entity
        /// shows true.
        /// </summary>
        public bool IsDefaultPaymentTypeForSaleVoucherFromCompanySettings
        {
            get
            {
                if (Data != null)
                {
                    var defaultPaymentType = GetDefaultPaymentTypeForSaleVoucher();
                    return Data.Guid == defaultPaymentType.Guid;
                }

                return false;
            }
        }

        public bool IsUsedInSaleVoucherSectionVisible
        {
            get { return AppFeatureDetection.IsSaleVoucherSupported; }
        }

        private string selectedCurrencyCode;
        public string SelectedCurrencyCode { get => selectedCurrencyCode;
            set
            {
                if (selectedCurrencyCode == value)
                {
                    return;
                }
                selectedCurrencyCode = value;
                RaisePropertyChanged(() => SelectedCurrencyCode);
            }
        }

        /// <summary>
        /// Like PaymentTypeName, but resolved from EkasaGeneralPaymentTypeCode against the same
        /// list.
        /// </summary>
        public string EkasaPaymentTypeName
        {
            get
            {
                if (Data == null)
                {
                    return string.Empty;
                }

                return GetGeneralPaymentTypeName(Data.EkasaGeneralPaymentTypeCode);
            }
        }

        /// <summary>
        /// Shown only when the application locale is Slovak.
        /// </summary>
        public bool IsEkasaPaymentTypeVisible
        {
            get
            {
                return ApplicationLocale.IsSlovak;
            }
        }

        /// <summary>
        /// True only when the general payment type code is among
        /// GeneralPaymentTypeCodeEnum.TypesForTicket.
        /// </summary>
        public bool IsPaymentTypeTicketValueVisible
        {
            get
            {
                var data = this.Data;

                if (data == null)
                {
                    return false;
                }

                return data.GeneralPaymentTypeCode.In(GeneralPaymentTypeCodeEnum.TypesForTicket);
            }
        }

        protected override async Task LoadAdditionalData(CancellationToken token)
        {
            await base.LoadAdditionalData(token);
            // Must run after the base load, as it reads Data.CurrencyGuid.
            var legalCurrency = App.Session.Currencies.Find(x =>
            {
                return x.Guid == Data.CurrencyGuid;
            });

            // The code is assigned only for the general type "foreignCurrency" with a non-blank
            // currency code; for any other type SelectedCurrencyCode keeps its prior value.
            if (legalCurrency != null && !legalCurrency.Code.IsNullOrWhiteSpace() && Data.GeneralPaymentTypeCode == "foreignCurrency")
            {
                SelectedCurrencyCode = legalCurrency.Code;
            }
        }

        protected override async Task InitializeAsync()
        {
            await base.InitializeAsync();

            // The list is loaded before the notifications below so that the name getters they
            // trigger can read it.
            GeneralPaymentTypes = await Mvx.IoCProvider.Resolve<GeneralPaymentTypeService>().GetAllEntitiesAsync();
            await RaisePropertyChanged(() => PaymentTypeName);
            await RaisePropertyChanged(() => EkasaPaymentTypeName);
            await RaisePropertyChanged(() => IsDefaultPaymentTypeFromCompanySettings);
            await RaisePropertyChanged(() => IsDefaultPaymentTypeForSaleVoucherFromCompanySettings);
            await RaisePropertyChanged(() => IsPaymentTypeTicketValueVisible);
        }

        protected override Task CreateNewEntityAsync()
        {
            return Task.CompletedTask;
        }

        protected override void NotifyChildren(ParentDataObjectChanged message)
        {

        }

        protected override void NotifyChildrenDataProperty(ParentDataChanged message)
        {
            
        }

        protected override Task<bool> CheckCanExecuteMainFabAction()
        {
            return Task.FromResult(false);
        }

        public override Task MainFabActionAsync()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Linear lookup by Key; the first match wins when keys repeat, and an unknown code yields
        /// an empty string.
        /// </summary>
        private string GetGeneralPaymentTypeName(string generalPaymentTypeCode)
        {
            var foundGpt = GeneralPaymentTypes.FirstOrDefault(pt => pt.Key == generalPaymentTypeCode);

            if(foundGpt == null)
            {
                return string.Empty;
            }

            return foundGpt.Value;
        }

        /// <summary>
        /// The company identifies its default in one of two ways: with current payment types it
        /// stores a Guid, with legacy ones a general type code, so the first payment type of that
        /// general type is chosen. Either way, no match falls back to the session's first payment
        /// type.
        /// </summary>
        private PaymentType GetDefaultPaymentType()
        {
            PaymentType defaultPaymentType;

            if (!App.Session.IsUsingLegacyPaymentTypes)
            {
                defaultPaymentType = App.Session.PaymentTypes.FirstOrDefault(pt => pt.Guid == App.Session.Company.DefaultPaymentTypeGuid);
            }
            else
            {
                defaultPaymentType = App.Session.PaymentTypes.FirstOrDefault(pt => pt.GeneralPaymentTypeCode == App.Session.Company.InvPaymentType);
            }

            if (defaultPaymentType == null)
            {
                defaultPaymentType = App.Session.PaymentTypes.FirstOrDefault();
            }

            return defaultPaymentType;
        }

        private PaymentType GetDefaultPaymentTypeForSaleVoucher()
        {
            // The ?? falls back to the first session payment type when the sale-voucher default
            // Guid matches none.
            return App.Session.PaymentTypes.FirstOrDefault(pt => pt.Guid == App.Session.Company.DefaultPaymentTypeForSaleVoucherGuid) ?? App.Session.PaymentTypes.FirstOrDefault();
        }
    }
}
