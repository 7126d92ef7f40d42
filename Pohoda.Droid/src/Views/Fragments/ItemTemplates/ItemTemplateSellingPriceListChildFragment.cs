/*
 * Builds the item template's selling price list tab. It uses the editable child-tab base for
 * inflation and binding. It then adds row dividers to the content recycler view and turns off
 * clicks on the root view.
 */
using Android.Runtime;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Pohoda.Core.DataModels;
using Pohoda.Core.ViewModels.ItemTemplates;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Droid.Widgets;

namespace Pohoda.Droid.Views.Fragments.ItemTemplates
{
    [Register("pohoda.droid.views.fragments.itemtemplates.ItemTemplateSellingPriceListChildFragment")]
    public class ItemTemplateSellingPriceListChildFragment
        : EntityEditableChildTabFragmentBase<ItemTemplate, ItemTemplateSellingPriceListChildViewModel, ItemTemplateViewModel, NavigationParentItemDetail>
    {
        protected override int LayoutId => Resource.Layout.fragment_item_template_selling_price_list;

        /// <summary>
        /// Runs after the base creates the view, so the layout's children can be looked up here.
        /// </summary>
        protected override void AdditionalViewCreation(View view)
        {
            base.AdditionalViewCreation(view);

            // The layout must contain contentRecyclerView, because a null result would make the
            // decoration call throw.
            var recyclerView = view.FindViewById<MvxRecyclerViewWithMenu>(Resource.Id.contentRecyclerView);

            recyclerView.AddItemDecoration(new SimpleDividerItemDecor(Activity));

            // disable click on whole cell
            view.Clickable = false;
        }
    }
}
