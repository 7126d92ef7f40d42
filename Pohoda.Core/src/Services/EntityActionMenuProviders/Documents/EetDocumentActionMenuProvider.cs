/*
 * Adds a send-to-EET action ahead of the generic document actions for an EET-capable document
 * type, and delegates the sending to the EET view model service resolved for that document type.
 */
using MvvmCross;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Eet;
using Pohoda.Core.Services.EntityActionMenuProviders.Common;
using Pohoda.Core.Services.ViewModelServices.Eet;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pohoda.Core.Services.EntityActionMenuProviders.Documents
{
    public abstract class EetDocumentActionMenuProvider<TEetDocument> : DocumentActionMenuProvider<TEetDocument> where TEetDocument : class, IEetDocument, new()
    {
        protected override IEnumerable<EntityAction> GetEntitySpecificActions()
        {
            // GetSendToEetAction yields null instead of an action when the document can't be sent,
            // so the sequence can start with a null item.
            yield return GetSendToEetAction();

            foreach (EntityAction action in base.GetEntitySpecificActions())
            {
                yield return action;
            }
        }

        private EntityAction GetSendToEetAction()
        {
            if (!MPohodaEetClient.CanSendToEet(Entity))
            {
                return null;
            }

            return new EntityAction(SharedStrings.ListItemActionSendToEet, SendToEet);
        }

        private Task SendToEet()
        {
            return Mvx.IoCProvider.Resolve<IEetViewModelService<TEetDocument>>().SendToEet(Entity);
        }

    }
}
