/*
 * Async creation contract for syncable entities with parameterless constructors.
 */
using System.Threading.Tasks;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.DataFactory
{
	public interface IDataFactory<TEntity> where TEntity : SyncableEntityBase, new()
	{
		Task<TEntity> Instantiate();
	}
}
