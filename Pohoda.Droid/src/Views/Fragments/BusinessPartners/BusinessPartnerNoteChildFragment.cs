/*
 * Binds the generic note tab to business partners. The class adds nothing itself and only fixes
 * the base class's type arguments.
 */
using Android.Runtime;
using Pohoda.Core.DataModels;
using Pohoda.Core.ViewModels.BusinessPartners;
using Pohoda.Core.ViewModels.Messaging;

namespace Pohoda.Droid.Views.Fragments.BusinessPartners
{
    [Register("pohoda.droid.views.fragments.businesspartners.BusinessPartnerNoteChildFragment")]
    public class BusinessPartnerNoteChildFragment
        : NoteChildFragment<BusinessPartner, BusinessPartnerNoteChildViewModel, BusinessPartnerViewModel, DocumentAddressInitParameters>
    {
    }
}
