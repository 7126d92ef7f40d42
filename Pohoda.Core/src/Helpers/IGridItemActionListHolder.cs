/*
 * Pairs a grid entity with the action labels offered for it; covariance lets holders of derived
 * entities fit.
 */
using Pohoda.Core.DataModels;
using System.Collections.Generic;

namespace Pohoda.Core.Helpers
{
	public interface IGridItemActionListHolder<out TEntity> where TEntity : IGuidSupport
	{
		List<string> Actions { get; }
		TEntity Entity { get; }
	}
}
