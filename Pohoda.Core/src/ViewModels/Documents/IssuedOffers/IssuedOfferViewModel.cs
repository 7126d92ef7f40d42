/*
 * Root view model for an issued offer. It creates the offer's child view models, including a
 * detail-text child that the base does not manage. Because of that, it forwards parent, data and
 * property notifications to that child and disposes it. It also clears the business-partner error
 * once a partner guid or name is entered. Deleting an item forces online saving, and several
 * editability rules depend on the offer status and invoice relation.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.NumericalSeries;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using Velsara.Common.Extensions;
using System.ComponentModel;

namespace Pohoda.Core.ViewModels.Documents.IssuedOffers
{
    public class IssuedOfferViewModel : DocumentViewModelBase<IssuedOffer, IssuedOfferItem, IssuedOfferViewModel, IssuedOfferNumericalSeries, IssuedOfferFactory, IssuedOfferItemViewModel>
    {
        public IssuedOfferDetailTextChildViewModel DetailTextViewModel { get; protected set; }

        public override string Title => SharedStrings.IssuedOfferTitle;

        /// <summary>
        /// Foreign currency stays editable only while the offer has no relation to an invoice.
        /// </summary>
        public override bool IsForeignCurrencyEditable => base.IsForeignCurrencyEditable && !Data.HasRelationToInvoice;
        public override bool IsExchangeRateEditable => IsInEditMode;
        /// <summary>
        /// Only Finished counts here; PartiallyFinished does not, and a null Data gives false.
        /// </summary>
        public override bool IsDocumentFinished => Data?.OfferStatus.In(OfferStatusEnum.Finished) ?? false;
        /// <summary>
        /// Significant item data is locked only for Finished offers. Unlike IsDocumentFinished,
        /// this reads Data without a null check.
        /// </summary>
        public override bool CanEditDocumentItemSignificantData => base.CanEditDocumentItemSignificantData && Data.OfferStatus.NotIn(OfferStatusEnum.Finished);

        public override bool IsIssuedOfferStatusVisible => true;

        /// <summary>
        /// Each call replaces all six children with new instances, including DetailTextViewModel.
        /// </summary>
        protected override void LoadChildrenViewModels()
        {
            HeaderViewModel = new IssuedOfferHeaderChildViewModel();
            DetailViewModel = new IssuedOfferDetailChildViewModel();
            NoteViewModel = new IssuedOfferNoteChildViewModel();
            ItemsViewModel = new IssuedOfferItemListChildViewModel();
            VatViewModel = new IssuedOfferVatChildViewModel();
            DetailTextViewModel = new IssuedOfferDetailTextChildViewModel();
        }

        /// <summary>
        /// Data changed
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Args</param>
        protected override void _data_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base._data_PropertyChanged(sender, e);

            // Either identification of the partner, a guid or a name, can satisfy the requirement,
            // so changes to both are watched.
            if (e.PropertyName == nameof(IssuedOffer.BusinessPartnerGuid) || e.PropertyName == nameof(IssuedOffer.CompanyNameOrName))
            {
                // A name consisting only of spaces does not count. With no guid and the name "
                // ", the error stays.
                if (Data.BusinessPartnerGuid.HasValue || !string.IsNullOrWhiteSpace(Data.CompanyNameOrName))
                {
                    ((IssuedOfferHeaderChildViewModel)HeaderViewModel).IsBusinessPartnerError = false;
                    // The error entry is removed by key, and Errors is re-announced so bound views
                    // pick up the removal.
                    Errors.Remove(nameof(IssuedOffer.BusinessPartnerGuid));
                    RaisePropertyChanged(nameof(Errors));
                }
            }
            else if (e.PropertyName.Equals(nameof(IssuedOffer.HasRelationToReceivedOrder)))
            {
                RaisePropertyChanged(nameof(IsForeignCurrencyEditable));
            }
        }

        public override async System.Threading.Tasks.Task OnDocumentItemDeleted(IssuedOfferItem item)
        {
            await base.OnDocumentItemDeleted(item);
            // Runs after the base has handled the deletion. Changed items on the offer require an
            // internet connection at save time, with the given message shown.
            ForceOnlineSaving(SharedStrings.InternetConnectionRequiredWhenSavingReceivedOrderWithChangedItems);
        }

        protected override void NotifyChildren(ParentDataObjectChanged message)
        {
            base.NotifyChildren(message);
            // DetailTextViewModel is outside the base's set of children, so each notification
            // path, including the two below, forwards to it explicitly; without this it would show
            // stale data.
            DetailTextViewModel?.HandleParentChange(message);
        }

        protected override void NotifyChildrenDataProperty(ParentDataChanged message)
        {
            base.NotifyChildrenDataProperty(message);
            DetailTextViewModel?.HandleDataChange(message);
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);
            DetailTextViewModel?.OnParentViewModelPropertyChanged(args);
        }

        protected override void OnDisposed()
        {
            // The extra child is disposed before the base tears down the rest.
            DetailTextViewModel?.Dispose();
            base.OnDisposed();
        }
    }
}
