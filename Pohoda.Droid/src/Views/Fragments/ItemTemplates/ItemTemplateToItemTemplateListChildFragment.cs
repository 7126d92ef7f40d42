/*
 * Builds the item template tab that lists linked item templates. It uses the editable child-tab
 * base for inflation and binding. It then adds dividers to the recycler view, makes the root
 * non-clickable and sets up the selling price arrow through a shared view utility.
 */
using Android.Runtime;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Pohoda.Core.DataModels;
using Pohoda.Core.ViewModels.ItemTemplates;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Droid.Util;
using Pohoda.Droid.Widgets;

namespace Pohoda.Droid.Views.Fragments.ItemTemplates
{
    [Register("pohoda.droid.views.fragments.itemtemplates.ItemTemplateToItemTemplateListChildFragment")]
    public class ItemTemplateToItemTemplateListChildFragment
        : EntityEditableChildTabFragmentBase<ItemTemplate, ItemTemplateToItemTemplateListChildViewModel, ItemTemplateViewModel, NavigationParentItemDetail>
    {
        protected override int LayoutId => Resource.Layout.fragment_item_template_to_item_template_list;

        /// <summary>
        /// Runs after the base creates the view, so its children can be found.
        /// </summary>
        protected override void AdditionalViewCreation(View view)
        {
            base.AdditionalViewCreation(view);

            // contentRecyclerView must exist in the layout, or the decoration call throws on null.
            var recyclerView = view.FindViewById<MvxRecyclerViewWithMenu>(Resource.Id.contentRecyclerView);

            recyclerView.AddItemDecoration(new SimpleDividerItemDecor(Activity));

            // disable click on whole cell
            view.Clickable = false;

            // The arrow view from this layout, the fragment's Resources and the flag true are
            // passed to the shared utility.
            DroidViewUtil.UpdateSellingPriceViewArrow(view.FindViewById(Resource.Id.sellingPriceArrowView), Resources, true);
        }
    }
}
