/*
 * Base for general list items keyed by a string. It adds listing of all keys and deletion by key.
 */
using System.Collections.Generic;
using System.Linq;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataTypes;

namespace Pohoda.Core.Repository.Repositories
{
	public abstract class GeneralListItemRepositoryBase<TListItem> : RecordRepositoryBase<TListItem> where TListItem : GeneralListItem, new()
	{
		public List<string> GetAllExistingEntityKeys()
		{
			var tableMapping = GetConnection().GetMapping<TListItem>();
			// Only the Key column is selected and mapped through the wrapper type, so listing keys
			// does not load whole items.
			var sql = $"SELECT {nameof(GeneralListItemKeyWrapper.Key)} FROM {tableMapping.TableName}";

			return GetConnection().Query<GeneralListItemKeyWrapper>(sql).Select(g => g.Key).ToList();
		}

		/// <summary>
		/// Deletes key by key through DeleteEntity, so an override of DeleteEntity applies to each
		/// key.
		/// </summary>
		public virtual void DeleteEntities(IEnumerable<string> entityKeys)
		{
			foreach (var entityKey in entityKeys)
			{
				DeleteEntity(entityKey);
			}
		}

		public virtual void DeleteEntity(string entityKey)
		{
			GetConnection().Delete<TListItem>(entityKey);
		}
	}
}
