/*
 * Builds the action menu for a business partner, titled with its company name or name. It offers
 * document creation, plus calling and emailing when the contact data exist. Sync-details and
 * delete actions follow.
 */
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.Services.EntityActionMenuProviders.Common;
using Pohoda.Core.Services.ViewModelServices;
using Pohoda.Core.Util;
using System.Collections.Generic;
using Velsara.Common.Extensions;
using System.Threading.Tasks;

namespace Pohoda.Core.Services.EntityActionMenuProviders
{
	public class BusinessPartnerActionMenuProvider : SyncableEntityActionMenuProvider<BusinessPartner>
	{
		protected override string MenuMessage => Entity.CompanyNameOrName;

		protected override IEnumerable<EntityAction> GetEntitySpecificActions()
		{
			yield return GetCreateDocumentAction();
			yield return GetCallBusinessPartnerAction();
			yield return GetEmailBusinessPartnerAction();
			foreach (EntityAction action in base.GetEntitySpecificActions())
			{
				yield return action;
			}
		}

		private EntityAction GetCreateDocumentAction()
		{
			return new EntityAction(
				text: SharedStrings.ListItemActionCreateDocument,
				action: CreateDocument,
				actionType: ActionTypeEnum.Neutral);
		}

		private Task CreateDocument()
		{
			return Mvx.IoCProvider.Resolve<BusinessPartnerViewModelService>().ShowAddDocumentChoiceDialog(Entity);
		}

		private EntityAction GetCallBusinessPartnerAction()
		{
			// Prefers the mobile number. For example, a blank mobile with Phone set to a value
			// dials Phone, and if both are blank no call action is produced.
			var phoneNumber = Entity.MobilePhone;
			if (phoneNumber.IsNullOrWhiteSpace())
			{
				phoneNumber = Entity.Phone;
			}

			// The lambda captures the number chosen here, when the menu is built, not when the
			// action runs.
			return phoneNumber.IsNullOrWhiteSpace() ? null : new EntityAction(
				text: SharedStrings.ListItemActionCall,
				action: () => CallBusinessPartner(phoneNumber),
				actionType: ActionTypeEnum.Neutral);
		}

		private Task CallBusinessPartner(string phoneNumber)
		{
			return Mvx.IoCProvider.Resolve<IPhoneService>().Call(phoneNumber);
		}

		private EntityAction GetEmailBusinessPartnerAction()
		{
			// Without a non-blank email address the action is null and is left out of the menu.
			return Entity.Email.IsNullOrWhiteSpace() ? null : new EntityAction(
				text: SharedStrings.ListItemActionMail,
				action: EmailBusinessPartner,
				actionType: ActionTypeEnum.Neutral);
		}

		private Task EmailBusinessPartner()
		{
			return Mvx.IoCProvider.Resolve<IPhoneService>().SendEmail(Entity.Email, null);
		}
	}
}
