/*
 * A picker for a selling price, configured through chained With methods that each take one input
 * and return an ISellingPricePicker. Initialize is async, Clear is synchronous, and the selected
 * price is settable. The choices sit in an MvxObservableCollection, so bound views see changes to
 * it.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.ViewModels;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Components.SellingPrices
{
    public interface ISellingPricePicker
    {
        bool IsEditable { get; }

        bool IsVisible { get; }

        SellingPrice SelectedSellingPrice { get; set; }

        MvxObservableCollection<SellingPrice> SellingPrices { get; }

        Task Initialize();

        void Clear();

        ISellingPricePicker WithBusinessPartnerId(Guid? passedBusinessPartnerId);

        ISellingPricePicker WithConcept(bool passedIsConcept);

        ISellingPricePicker WithDate(DateTime passedDate);

        ISellingPricePicker WithIsEditable(bool passedIsEditable);

        ISellingPricePicker WithCanBeVisible(bool passedCanBeVisible);

        ISellingPricePicker WithSellingPriceType(string passedSellingPriceType);
    }
}
