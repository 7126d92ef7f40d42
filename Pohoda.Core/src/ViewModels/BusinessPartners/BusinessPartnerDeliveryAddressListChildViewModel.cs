/*
 * Shows the delivery addresses of the business partner held by the parent view model as a list. It
 * loads them through DeliveryAddressService and keeps them ordered by normalized company-or-name,
 * and selecting one opens the address detail view model. Deletion goes through DeleteClick, which
 * checks rights, sync state and item type, then asks the user before calling DeleteItem.
 * DeleteItem removes the address from Items on the main thread, refreshes IsListEmpty and passes
 * the item to SyncManager. Search, extra actions and parent data changes do nothing here.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Pohoda.Core.DataModels;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Pohoda.Core.DataModels.Extensions;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.ViewModels.Messaging;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using Pohoda.Core.Helpers;
using Pohoda.Core.Services.UserCompanyRightsCheck;
using Velsara.Common.Extensions;

namespace Pohoda.Core.ViewModels.BusinessPartners
{
	/// <summary>
	/// Viewmodel delivery addresses adresy
	/// </summary>
    public class BusinessPartnerDeliveryAddressListChildViewModel : ListChildViewModelBase<BusinessPartnerViewModel, BusinessPartner, DeliveryAddress, DocumentAddressInitParameters>
	{
		#region Properties

		public override string Title => SharedStrings.BPDeliveryAddresses;

        /// <summary>
        /// Delete item. If last deleted, change visibilities
        /// </summary>
        /// <returns></returns>
        public IMvxAsyncCommand<ListItemMenuClickEventArgs> DeleteClick => new MvxAsyncCommand<ListItemMenuClickEventArgs>(async (args) =>
        {
            // Without delete rights the command ends silently, with no message to the user.
            if (!await Mvx.IoCProvider.Resolve<IUserCompanyRightsCheckService>().CanDeleteEntity())
            {
                return;
            }

            // A running sync blocks deletion, and the user is told why.
            if (SyncManager.IsBusy)
            {
                await UserInteractionService.ShowMessageAsync(SharedStrings.SyncInProgressError);
                return;
            }

            // Menu arguments whose item is not a DeliveryAddress are ignored; the pattern also
            // gives the typed item used below.
            if (!(args.Item is DeliveryAddress item))
            {
                return;
            }

            // The confirmation shows the address's company or name, and only a Yes answer deletes,
            // with no cancellation token.
            if (await UserInteractionService.ShowYesNoDialogAsync(SharedStrings.DialogDeleteTitle, string.Format(SharedStrings.DialogDeleteDeliveryAddress, item.CompanyNameOrName)))
            {
                await DeleteItem(item, CancellationToken.None);
            }
        });

        #endregion

        #region Public functions

        /// <summary>
        /// Keyword filtering has no effect on this list.
        /// </summary>
        public override void SearchFilter(string keyword)
        {
        }

        #endregion

        #region Protected functions
        
        /// <summary>
        /// A new empty list is returned on every call, so list items offer no extra actions.
        /// </summary>
        public override System.Collections.Generic.List<string> GetActionList(DeliveryAddress item)
        {
            return new System.Collections.Generic.List<string>();
        }

        protected override bool CheckItemOwnership(DeliveryAddress item)
        {
            // An address belongs to this list only when its BusinessPartnerGuid equals the parent
            // partner's Guid.
            return item.BusinessPartnerGuid == Parent.Data.Guid;
        }

        protected override async Task ItemSelectedAction(DeliveryAddress item)
        {
            // The detail view receives the address Guid plus the partner Guid as ParentGuid.
            DocumentAddressInitParameters param = new DocumentAddressInitParameters()
            {
                Guid = item.Guid,
                ParentGuid = this.Parent.Data.Guid
            };

            await NavigateToAsync<BusinessPartnerDeliveryAddressViewModel, DocumentAddressInitParameters>(param);
        }

        protected override void Resort()
        {
            if (Items == null)
            {
                return;
            }

            // A new ordered collection replaces Items instead of sorting in place, so the Items
            // setter runs again.
            Items = new MvxObservableCollection<DeliveryAddress>(Items.OrderBy(x => x.CompanyNameOrNameNormalized));
        }

        protected override async Task LoadListAsync(CancellationToken token)
        {
            // With no loaded parent partner nothing is fetched, and Items keeps its previous
            // value.
            if (Parent?.Data == null)
            {
                return;
            }

            List<DeliveryAddress> addresses = await Mvx.IoCProvider.Resolve<DeliveryAddressService>().GetDeliveryAddressesAsync(Parent.Data.Guid, token);
            Items = new MvxObservableCollection<DeliveryAddress>(addresses);
            // For example, a partner with zero addresses sets IsListEmpty to true.
            IsListEmpty = Items.Count == 0;
        }

        protected override bool CheckItemOrderChange(DeliveryAddress oldItem, DeliveryAddress newItem)
        {
            // Reordering is needed only when the normalized name differs; both sides go through
            // EmptyIfNull before comparing.
            return !oldItem.CompanyNameOrNameNormalized.EmptyIfNull().Equals(newItem.CompanyNameOrNameNormalized.EmptyIfNull());
        }

        #endregion

        #region Public functions

        /// <summary>
        /// Deletes entity as task and updates IsListEmpty property
        /// </summary>
        /// <param name="item"></param>
        /// <param name="token">Cancellation token</param>
        /// <returns></returns>
        public override async Task DeleteItem(DeliveryAddress item, CancellationToken token)
        {
            if (item == null)
            {
                return;
            }

            await InvokeOnMainThreadAsync(() =>
            {
                // Items is changed on the main thread, and the call is awaited before the count is
                // read.
                Items.Remove(item);
            }, true);

            // IsListEmpty is updated before the delete is handed to SyncManager.
            IsListEmpty = Items.Count == 0;
            await SyncManager.SyncDeleteItem(item);
        }

        /// <summary>
        /// Parent data changes are not handled by this list.
        /// </summary>
        public override void HandleDataChange(ParentDataChanged message)
        {

        }

        #endregion
    }
}
