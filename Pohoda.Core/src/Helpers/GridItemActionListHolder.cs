/*
 * Pairs one grid entity with an initially empty list of action strings that callers fill in.
 */
using System.Collections.Generic;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Helpers
{
    public class GridItemActionListHolder<TEntity> : IGridItemActionListHolder<TEntity>
        where TEntity : IGuidSupport
    {
        public TEntity Entity { get; }
        
        public List<string> Actions { get; } = new List<string>();

        public GridItemActionListHolder(TEntity entity)
        {
            Entity = entity;
        }
    }
}
