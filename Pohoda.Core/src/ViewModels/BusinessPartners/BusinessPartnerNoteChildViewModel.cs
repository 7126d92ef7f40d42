/*
 * Note child screen that ties the shared entity-note base to business partners and their detail
 * screen.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.ViewModels.Messaging;

namespace Pohoda.Core.ViewModels.BusinessPartners
{
    public class BusinessPartnerNoteChildViewModel : EntityNoteChildViewModelBase<BusinessPartnerViewModel, BusinessPartner, DocumentAddressInitParameters> { }
}
