/*
 * Holds an action menu's title, its message and its list of EntityAction entries, all as
 * getter-only properties.
 */
using System.Collections.Generic;

namespace Pohoda.Core.Services.EntityActionMenuProviders.Common
{
    public interface IEntityActionMenuHolder
    {
        string Title { get; }

        string Message { get; }

        List<EntityAction> Actions { get; }
    }
}
