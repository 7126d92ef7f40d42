/*
 * Reports whether an entity type carries LastRowIdSupportAttribute, read by reflection from the
 * type.
 */
using System.Reflection;
using Pohoda.Core.Attributes;
using Pohoda.Core.Util;

namespace Pohoda.Core.Services
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public class LastRowIdService
    {
        public bool DoesEntitySupportLastRowId<TEntity>()
        {
            return typeof(TEntity).GetCustomAttribute<LastRowIdSupportAttribute>() != null;
        }
    }
}
