/*
 * Detail tab for issued offers that adds an offer end date, with a title, a command that clears
 * the date and an editability flag. The flag is derived from the parent's edit mode. Its change
 * notice is therefore re-raised whenever the parent reports that IsInEditMode changed.
 */
using MvvmCross.Commands;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.NumericalSeries;
using System.ComponentModel;
using MvvmCross.ViewModels;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;

namespace Pohoda.Core.ViewModels.Documents.IssuedOffers
{
    public class IssuedOfferDetailChildViewModel : DocumentDetailViewChildModelBase<IssuedOffer, IssuedOfferItem, IssuedOfferViewModel, IssuedOfferNumericalSeries, IssuedOfferFactory, IssuedOfferItemViewModel>
    {
        public string DateToTitle => SharedStrings.OfferDateTo;
        
        public bool IsDateToEditable => Parent.IsInEditMode;

        public MvxCommand ClearDateToCommand => new MvxCommand(() =>
        {
            // There is nothing to clear while no document is loaded.
            if (Parent.Data == null)
                return;
            Parent.Data.DateTo = null;
        });

        public override void OnParentViewModelPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnParentViewModelPropertyChanged(args);
            if (args.PropertyName == nameof(Parent.IsInEditMode))
            {
                RaisePropertyChanged(nameof(IsDateToEditable));
            }
        }
    }
}
