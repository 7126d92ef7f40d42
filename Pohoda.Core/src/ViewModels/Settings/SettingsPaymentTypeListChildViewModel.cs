/*
 * Shows the session's payment types that are not deleted as grid rows and flags the company's
 * default ones. When sale vouchers are supported, the default for sale vouchers is flagged too.
 * LoadListAsync filters the session list, adds it to Items and publishes rows through
 * PaymentTypes. It then fetches the company through CompanyService and sets IsDefaultForCompany on
 * the matching rows. The SessionChanged subscription is created in the constructor and again in
 * SubscribeMessageHandlers after being released; it reloads the list when the session's
 * PaymentTypes changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using Pohoda.Core.DataModels;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.ViewModels.Messaging;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using Pohoda.Core.Extensions;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels;
using static Pohoda.Core.DataModels.Extensions.SyncableEntityExtensions;

#nullable enable

namespace Pohoda.Core.ViewModels.Settings
{
    public class SettingsPaymentTypeListChildViewModel : SettingsListChildViewModelBase<PaymentType, PaymentTypeViewModel>
    {
        public override string Title => SharedStrings.TabSettingsPaymentTypes;

        private MvxSubscriptionToken? onSessionChangedSubscriptionToken;

        public SettingsPaymentTypeListChildViewModel() : base()
        {
            // Subscribing here means the null check in SubscribeMessageHandlers does not add a
            // second subscription on its first call.
            onSessionChangedSubscriptionToken = Messenger.Subscribe<SessionChanged>(OnSessionChanged);
        }

        private List<PaymentTypeGridRowViewModel>? paymentTypes;

        public List<PaymentTypeGridRowViewModel>? PaymentTypes
        {
            get => paymentTypes;
            set
            {
                // A reference comparison: the same list instance raises no notification.
                if (paymentTypes == value)
                {
                    return;
                }

                paymentTypes = value;
                RaisePropertyChanged(nameof(PaymentTypes));
            }
        }

        /// <summary>
        /// Rows without Data are ignored; the detail view gets the guid and an editability
        /// estimate.
        /// </summary>
        public override ICommand ItemSelected => new MvxCommand<PaymentTypeGridRowViewModel>(async item =>
        {
            if (item?.Data == null)
            {
                return;
            }

            await NavigateToAsync<PaymentTypeViewModel>(new NavigationParentItemDetail { Guid = item.Data.Guid, Editable = EstimateIsEntityEditable(item.Data)});
        });

        protected sealed override async Task LoadListAsync(int skip, CancellationToken token)
        {
            // With no session, or no PaymentTypes list in it, nothing is loaded and the previous
            // rows stay.
            if (App.Session != null && App.Session.PaymentTypes != null)
            {
                // Deleted payment types are excluded from both Items and the grid rows.
                var filteredPaymentTypes = App.Session.PaymentTypes
                    .Where(pt => !pt.IsDeleted())
                    .ToList();

                Items.AddRange(filteredPaymentTypes);

                // PaymentTypes is assigned before any default flag is set, so the flags below are
                // set on rows that are already published.
                PaymentTypes = filteredPaymentTypes.Select(pt => new PaymentTypeGridRowViewModel(pt)).ToList();

                // Despite its name, this is the session's company guid, used to fetch the company
                // that holds both default payment type guids.
                var defaultPaymentTypeGuid = App.Session.CompanyGuid;
                var company = await Mvx.IoCProvider.Resolve<CompanyService>().GetEntityAsync(defaultPaymentTypeGuid, token);

                if (company.DefaultPaymentTypeGuid != null)
                {
                    // Only the first row with a matching guid is flagged; with no match, no row is
                    // flagged for invoices.
                    var paymentTypeRegularInvoice = PaymentTypes.FirstOrDefault(p => p.Data.Guid == company.DefaultPaymentTypeGuid);

                    if (paymentTypeRegularInvoice != null)
                    {
                        paymentTypeRegularInvoice.IsDefaultForCompany = true;
                    }
                }

                // Both defaults set the same IsDefaultForCompany flag. If the invoice default is
                // type A and the sale voucher default is type B, two rows are flagged; if both are
                // A, only one row is.
                if (AppFeatureDetection.IsSaleVoucherSupported)
                {
                    if (company.DefaultPaymentTypeForSaleVoucherGuid != null)
                    {
                        var paymentTypeSaleVoucher = PaymentTypes.FirstOrDefault(p => p.Data.Guid == company.DefaultPaymentTypeForSaleVoucherGuid);

                        if (paymentTypeSaleVoucher != null)
                        {
                            paymentTypeSaleVoucher.IsDefaultForCompany = true;
                        }
                    }
                }
            }
        }

        public void Refresh()
        {
            // Resets the paging offset so the reload starts from the first item.
            Skip = 0;
            LoadList();
        }

        /// <summary>
        /// Always false, so reordering never counts as a change.
        /// </summary>
        protected override bool CheckItemOrderChange(PaymentType oldItem, PaymentType newItem) => false;

        private void OnSessionChanged(SessionChanged e)
        {
            // Only a change of the session's PaymentTypes triggers a reload.
            if (!e.Property.Equals(nameof(App.Session.PaymentTypes))) return;

            LoadList();
        }

        protected override void SubscribeMessageHandlers()
        {
            base.SubscribeMessageHandlers();

            // Subscribes only when the token was cleared, for example by
            // UnsubscribeMessageHandlers, which avoids duplicate handlers.
            if (onSessionChangedSubscriptionToken == null)
            {
                onSessionChangedSubscriptionToken = Messenger.Subscribe<SessionChanged>(OnSessionChanged);
            }
        }

        protected override void UnsubscribeMessageHandlers()
        {
            if (onSessionChangedSubscriptionToken != null)
            {
                onSessionChangedSubscriptionToken.Dispose();
                // Clearing the token lets SubscribeMessageHandlers subscribe again later.
                onSessionChangedSubscriptionToken = null;
            }

            base.UnsubscribeMessageHandlers();
        }

        protected override void OnDisposed()
        {
            if (onSessionChangedSubscriptionToken != null)
            {
                onSessionChangedSubscriptionToken.Dispose();
                onSessionChangedSubscriptionToken = null;
            }

            // The base cleanup runs after this class's token is released.
            base.OnDisposed();
        }
    }
}
