/*
 * Builds the item template's registration number tab. After the base view creation, it puts a
 * pro-function information view resolved from the IoC container above the layout's existing
 * content. It then adds dividers to the content recycler view and makes the root view
 * non-clickable. The information view gets its own binding context created from the host activity.
 */
using Android.Runtime;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.ViewModels.ItemTemplates;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Droid.Views.BindingContext;
using Pohoda.Droid.Views.Components;
using Pohoda.Droid.Widgets;

namespace Pohoda.Droid.Views.Fragments.ItemTemplates
{
    [Register("pohoda.droid.views.fragments.itemtemplates.ItemTemplateRegistrationNumberListChildFragment")]
    public class ItemTemplateRegistrationNumberListChildFragment
        : EntityEditableChildTabFragmentBase<ItemTemplate, ItemTemplateRegistrationNumberListChildViewModel, ItemTemplateViewModel, NavigationParentItemDetail>
    {
        protected override int LayoutId => Resource.Layout.fragment_item_template_registration_number_list;

        /// <summary>
        /// The base work runs first so that the root view exists before children are inserted and
        /// looked up.
        /// </summary>
        protected override void AdditionalViewCreation(View view)
        {
            base.AdditionalViewCreation(view);

            // The component comes from the MvvmCross IoC container and must be registered before
            // this tab is created.
            var paymentTypesInfoComponent = Mvx.IoCProvider.Resolve<IProFunctionInformationComponent>();
            // The binding context casts Activity to IMvxLayoutInflaterHolder, so the cast throws
            // if the host activity does not implement it. The created view is then added at index
            // 0 of the root, which must be a ViewGroup, placing it above the list.
            var paymentTypesInfo = paymentTypesInfoComponent.CreateViewAndBind(Activity, new CommonBindingContextOwner(
                new MvvmCross.Platforms.Android.Binding.BindingContext.MvxAndroidBindingContext(
                    Activity,
                    (MvvmCross.Platforms.Android.Binding.Views.IMvxLayoutInflaterHolder)Activity)));

            ((ViewGroup)view).AddView(paymentTypesInfo, 0);


            // The layout must contain contentRecyclerView. Otherwise FindViewById returns null and
            // the next line throws.
            var recyclerView = view.FindViewById<MvxRecyclerViewWithMenu>(Resource.Id.contentRecyclerView);

            recyclerView.AddItemDecoration(new SimpleDividerItemDecor(Activity));

            // disable click on whole cell
            view.Clickable = false;
        }
    }
}
