/*
 * Header child view model for issued offers. It hides the VAT-payer and payment-type fields and
 * labels the date field with the liquidation-date caption. It maps the offer's stored status to a
 * combo item, showing unfinished offers past their end date as a separate entry. It locks the
 * business partner once the offer is finished or partially finished. Parent and data-change
 * notifications are turned into property-change events so that the status combo and editability
 * flags refresh.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.DataModels.NumericalSeries;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using Velsara.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pohoda.Core.ViewModels.Documents.IssuedOffers
{
    public class IssuedOfferHeaderChildViewModel : DocumentHeaderChildViewModelBase<IssuedOffer, IssuedOfferItem, IssuedOfferViewModel, IssuedOfferNumericalSeries, IssuedOfferFactory, IssuedOfferItemViewModel>
    {
        /// <summary>
        /// Gets a value indicating whether "Platce DPH" is shown
        /// </summary>
        public override bool ShowVatPayer
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether zpusob uhrady is shown
        /// </summary>
        public override bool ShowPaymentType
        {
            get
            {
                return false;
            }
        }

        public override string DateLabelTitle
        {
            get
            {
                return SharedStrings.LiqDate;
            }
        }

        /// <summary>
        /// Error flag for the business-partner field. IssuedOfferViewModel resets it to false once
        /// a partner guid or a non-blank name is present.
        /// </summary>
        private bool isBusinessPartnerError;
        public bool IsBusinessPartnerError
        {
            get => isBusinessPartnerError;
            set
            {
                // Equal values return early, so no redundant change notification is raised.
                if (isBusinessPartnerError == value)
                    return;
                isBusinessPartnerError = value;
                RaisePropertyChanged(nameof(IsBusinessPartnerError));
            }
        }

        /// <summary>
        /// Keeps whatever the base allows, but locks the field for offers with status Finished or
        /// PartiallyFinished.
        /// </summary>
        public override bool IsBusinessPartnerEditable => base.IsBusinessPartnerEditable && !IsOfferFinishedOrPartiallyFinished;

        /// <summary>
        /// The null-conditional chain yields null when Parent or Data is missing, and ?? turns that
        /// into false, so a missing offer counts as not finished.
        /// </summary>
        protected bool IsOfferFinishedOrPartiallyFinished => Parent?.Data?.OfferStatus.In(OfferStatusEnum.Finished, OfferStatusEnum.PartiallyFinished) ?? false;

        public List<IssuedOfferStatusComboItem> OfferStatusList => IssuedOfferStatusComboItem.Values;

        /// <summary>
        /// Derived from the stored status and DateTo; nothing is cached.
        /// </summary>
        public IssuedOfferStatusComboItem SelectedOfferStatus
        {
            get
            {
                if (Parent.Data == null)
                    return null;
                if (Parent.Data.OfferStatus == OfferStatusEnum.Unfinished)
                {
                    // A DateTo strictly before today gives the after-end-date item. DateTo equal
                    // to today, a later DateTo, or no DateTo at all gives the plain Unfinished
                    // item.
                    if (Parent.Data.DateTo.HasValue && !(Parent.Data.DateTo.Value.Date >= DateTime.Today))
                    {
                        return IssuedOfferStatusComboItem.UnfinishedAfterEndDate;
                    }
                    else
                    {
                        return IssuedOfferStatusComboItem.Unfinished;
                    }
                }
                else
                {
                    // Any other status is looked up in the combo list by its DocumentStatus. If no
                    // entry matches, the getter returns null.
                    return OfferStatusList.FirstOrDefault(i => i.DocumentStatus == Parent.Data?.OfferStatus);
                }
            }
            set
            {
                // Only the combo item's DocumentStatus is stored on the offer. Reading the
                // property back goes through the getter's mapping again.
                Parent.Data.OfferStatus = value.DocumentStatus;
                RaisePropertyChanged(nameof(SelectedOfferStatus));
            }
        }

        protected override void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);

            // Whenever a notification for IsOfferFinishedOrPartiallyFinished reaches this
            // override, the two business-partner flags that depend on the status are announced
            // too. This lets bound controls lock or unlock together.
            if (args.PropertyName == nameof(IsOfferFinishedOrPartiallyFinished))
            {
                RaisePropertyChanged(nameof(IsBusinessPartnerEditable));
                RaisePropertyChanged(nameof(IsBusinessPartnerDeleteable));
            }
        }

        public override void HandleParentChange(ParentDataObjectChanged message)
        {
            base.HandleParentChange(message);
            // A new parent data object can carry a different status, so both the combo selection
            // and the finished flag are refreshed.
            RaisePropertyChanged(nameof(SelectedOfferStatus));
            RaisePropertyChanged(nameof(IsOfferFinishedOrPartiallyFinished));
        }

        public override void HandleDataChange(ParentDataChanged e)
        {
            base.HandleDataChange(e);

            // DateTo is included because it alone decides between the Unfinished and
            // UnfinishedAfterEndDate items.
            if (e.Property.In(nameof(IssuedOffer.OfferStatus), nameof(IssuedOffer.DateTo)))
            {
                RaisePropertyChanged(nameof(SelectedOfferStatus));
            }
            if(e.Property == nameof(IssuedOffer.OfferStatus))
            {
                RaisePropertyChanged(nameof(IsOfferFinishedOrPartiallyFinished));
            }
        }
    }
}
