/*
 * Extension methods over a document's Items: the getter keeps only items implementing
 * IDocumentItemWithEetItemType, and the check reports whether any of them has EetItemType other
 * than NotSet.
 */
using System.Collections.Generic;
using System.Linq;
using Pohoda.Core.DataModels.Interfaces;

namespace Pohoda.Core.Eet
{
	public static class DocumentWithEetItemTypeItemsExtensions
	{
		public static bool HasItemWithEetItemTypeSet(this IDocumentWithEetItemTypeItems document) => GetItemsWithEetItemType(document).Any(x => x.EetItemType != EetItemTypeEnum.NotSet);

		public static IEnumerable<IDocumentItemWithEetItemType> GetItemsWithEetItemType(this IDocumentWithEetItemTypeItems document) => document.Items.OfType<IDocumentItemWithEetItemType>();
	}
}
