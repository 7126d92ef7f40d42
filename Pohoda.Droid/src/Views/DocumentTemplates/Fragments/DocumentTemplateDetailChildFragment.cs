/*
 * Detail tab of the document template editor: the editable child-tab base does the work, pairing
 * the template entity and detail child view model with the parent template view model, and this
 * class only names the layout.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.ViewModels.DocumentTemplates;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Droid.Views.Fragments;

namespace Pohoda.Droid.Views.DocumentTemplates.Fragments
{
    [global::Android.Runtime.Register("pohoda.droid.views.documenttemplates.fragments.DocumentTemplateDetailChildFragment")]
    public class DocumentTemplateDetailChildFragment : EntityEditableChildTabFragmentBase<DocumentTemplate, DocumentTemplateDetailChildViewModel, DocumentTemplateViewModel, NavigationParentItemDetail>
    {
        protected override int LayoutId => Resource.Layout.fragment_document_template_detail_child;
    }
}
