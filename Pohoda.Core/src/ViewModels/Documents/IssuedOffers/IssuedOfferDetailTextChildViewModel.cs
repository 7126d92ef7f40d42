/*
 * Child view model of the issued offer screen. It overrides both parent message handlers with
 * empty bodies, so it reacts neither to data changes nor to a swap of the document object.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataFactory;
using Velsara.Common.Extensions;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;

namespace Pohoda.Core.ViewModels.Documents.IssuedOffers
{
    public class IssuedOfferDetailTextChildViewModel : ChildViewModelBase<IssuedOfferViewModel>
    {
        public override void HandleDataChange(ParentDataChanged message)
        {
        }

        public override void HandleParentChange(ParentDataObjectChanged message)
        {
        }
    }
}
