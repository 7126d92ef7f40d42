/*
 * Item template menu titled with the template's name, or empty when no entity is loaded.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.Services.EntityActionMenuProviders.Common;

namespace Pohoda.Core.Services.EntityActionMenuProviders
{
	public class ItemTemplateActionMenuProvider : SyncableEntityActionMenuProvider<ItemTemplate>
	{
		protected override string MenuMessage => Entity?.Name ?? string.Empty;
	}
}
