/*
 * Payment tab of the document template editor: the editable child-tab base does the work, pairing
 * the template entity and payment child view model with the parent template view model, and this
 * class only names the layout to inflate.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.ViewModels.DocumentTemplates;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Droid.Views.Fragments;

namespace Pohoda.Droid.Views.DocumentTemplates.Fragments
{
    [global::Android.Runtime.Register("pohoda.droid.views.documenttemplates.fragments.DocumentTemplatePaymentChildFragment")]
    public class DocumentTemplatePaymentChildFragment : EntityEditableChildTabFragmentBase<DocumentTemplate, DocumentTemplatePaymentChildViewModel, DocumentTemplateViewModel, NavigationParentItemDetail>
    {
        protected override int LayoutId => Resource.Layout.fragment_document_template_payment_child;
    }
}
