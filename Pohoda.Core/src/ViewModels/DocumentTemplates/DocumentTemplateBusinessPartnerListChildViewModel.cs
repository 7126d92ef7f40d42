/*
 * Builds the read-only list of business partners attached to a document template. It takes the
 * partner links held in the parent's data and fetches the matching business partners. Where a link
 * names a delivery address, it fetches those addresses too, through two services resolved lazily.
 * Each link becomes a grid row labelled with the partner's name and the delivery address name, and
 * the rows are sorted by company name. Search, resort, row actions, selection and deletion do
 * nothing here, so the list changes only when it is loaded again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.ViewModels;
using Pohoda.Core.DataModels;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.ViewModels.DocumentTemplates.GridRows;
using Pohoda.Core.ViewModels.Messaging;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;

namespace Pohoda.Core.ViewModels.DocumentTemplates
{
    public class DocumentTemplateBusinessPartnerListChildViewModel : ListChildViewModelBase<DocumentTemplateViewModel, DocumentTemplate, DocumentTemplateBusinessPartnerGridRowViewModel, NavigationParentItemDetail>
    {
        private BusinessPartnerService businessPartnerService;
        private DeliveryAddressService deliveryAddressService;

        /// <summary>
        /// Resolved from the IoC container on first use and cached in the backing field, so later
        /// reads reuse that instance.
        /// </summary>
        private BusinessPartnerService BusinessPartnerService => businessPartnerService ?? (businessPartnerService = Mvx.IoCProvider.Resolve<BusinessPartnerService>());
        private DeliveryAddressService DeliveryAddressService => deliveryAddressService ?? (deliveryAddressService = Mvx.IoCProvider.Resolve<DeliveryAddressService>());

        public override void HandleDataChange(ParentDataChanged message)
        {
        }

        protected override async Task LoadListAsync(CancellationToken token)
        {
            // The null-conditional chain gives null when the parent, its data or the list is
            // missing, and null > 0 is false. Those cases, like an empty list, fall through to the
            // empty collection.
            if (Parent?.Data?.BusinessPartners?.Count > 0)
            {
                var businessPartnerList = await BusinessPartnerService.GetEntityListAsync(Parent.Data.BusinessPartners.Select(x => x.BusinessPartnerGuid), token);
                List<DeliveryAddress> deliveryAddressList = new List<DeliveryAddress>();

                // The address query runs only when at least one link carries an address guid.
                // Otherwise the list stays empty and each row's address lookup yields null.
                if (Parent.Data.BusinessPartners.Any(x => x.BusinessPartnerDeliveryAddressGuid.HasValue))
                {
                    var deliveryAddresses = Parent.Data.BusinessPartners
                        .Where(x=>x.BusinessPartnerDeliveryAddressGuid.HasValue)
                        .Select(x => x.BusinessPartnerDeliveryAddressGuid.Value);

                    deliveryAddressList = await DeliveryAddressService.GetEntityListAsync(deliveryAddresses, token);
                }
                
                // Names are matched by guid with List.Find. A partner or address the service did
                // not return leaves that name null. OrderBy uses the default string comparer,
                // which puts null first: rows named null, "Beta" and "Alfa" come out as null,
                // "Alfa", "Beta".
                var sortedItems =
                    Parent.Data.BusinessPartners
                        .Select(partner => new DocumentTemplateBusinessPartnerGridRowViewModel(partner)
                        {
                            CompanyName =
                                businessPartnerList.Find(x =>
                                    x.Guid == partner.BusinessPartnerGuid)?.CompanyNameOrName,
                            DeliveryAddressCompanyName =
                                deliveryAddressList.Find(x => x.Guid == partner.BusinessPartnerDeliveryAddressGuid)?.CompanyNameOrName
                        })
                        .OrderBy(x => x.CompanyName);
                Items = new MvxObservableCollection<DocumentTemplateBusinessPartnerGridRowViewModel>(sortedItems);
            }
            else
            {
                Items = new MvxObservableCollection<DocumentTemplateBusinessPartnerGridRowViewModel>();
            }

            // Set after either branch, so an empty parent list and a load with no links both mark
            // the list as empty.
            IsListEmpty = Items == null || Items.Count == 0;
        }

        public override List<string> GetActionList(DocumentTemplateBusinessPartnerGridRowViewModel item)
        {
            return new List<string>();
        }

        protected override bool CheckItemOwnership(DocumentTemplateBusinessPartnerGridRowViewModel item)
        {
            // A row belongs here when its link's template guid equals the guid of the parent
            // template.
            return item.Data.DocumentTemplateGuid == Parent.Data.Guid;
        }

        protected override bool CheckItemOrderChange(DocumentTemplateBusinessPartnerGridRowViewModel oldItem,
           DocumentTemplateBusinessPartnerGridRowViewModel newItem)
        {
            // A missing row on either side counts as an order change. Otherwise only a different
            // business partner guid does, so a changed name alone does not.
            if (oldItem == null || newItem == null)
            {
                return true;
            }
            return !oldItem.Data.BusinessPartnerGuid.Equals(newItem.Data.BusinessPartnerGuid);
        }

        public override void SearchFilter(string keyword)
        {
        }

        protected override void Resort()
        {
        }

        #region  Row-level action behaviour

        protected override Task ItemSelectedAction(DocumentTemplateBusinessPartnerGridRowViewModel item)
        {
            return Task.CompletedTask;
        }

        public override Task DeleteItem(DocumentTemplateBusinessPartnerGridRowViewModel item, CancellationToken token)
        {
            return Task.CompletedTask;
        }
        #endregion
    }
}
