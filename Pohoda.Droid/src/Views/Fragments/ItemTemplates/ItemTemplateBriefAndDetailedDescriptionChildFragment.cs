/*
 * Supplies the layout for an item template's brief and detailed description tab. Binding and setup
 * come from the editable child-tab base, typed with the item template entity and its view models.
 */
using Android.Runtime;
using Pohoda.Core.DataModels;
using Pohoda.Core.ViewModels.ItemTemplates;
using Pohoda.Core.ViewModels.Messaging;

namespace Pohoda.Droid.Views.Fragments.ItemTemplates
{
    [Register("pohoda.droid.views.fragments.itemtemplates.ItemTemplateBriefAndDetailedDescriptionChildFragment")]
    public class ItemTemplateBriefAndDetailedDescriptionChildFragment
        : EntityEditableChildTabFragmentBase<ItemTemplate, ItemTemplateBriefAndDetailedDescriptionChildViewModel, ItemTemplateViewModel, NavigationParentItemDetail>
    {
        /// <summary>
        /// The base class inflates this layout resource as the tab content.
        /// </summary>
        protected override int LayoutId => Resource.Layout.fragment_item_template_brief_and_detailed_description;
    }
}
