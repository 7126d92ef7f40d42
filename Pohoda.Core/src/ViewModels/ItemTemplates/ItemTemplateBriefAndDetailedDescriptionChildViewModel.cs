/*
 * Child view model of the item template screen; it receives parent-object and parent-data change
 * messages and takes no action on either.
 */
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.Messaging;

namespace Pohoda.Core.ViewModels.ItemTemplates
{
	public class ItemTemplateBriefAndDetailedDescriptionChildViewModel : ChildViewModelBase<ItemTemplateViewModel>
	{
		public override void HandleParentChange(AppMessages.ParentDataObjectChanged message)
		{
		}

		public override void HandleDataChange(AppMessages.ParentDataChanged message)
		{
		}
	}
}
