/*
 * Android subclass of FileServiceBase that adds no members of its own.
 */
using Pohoda.Core.Services.Files;
using Pohoda.Core.Util;

namespace Pohoda.Droid.Services.Files;

[IocRegisterIncludingInterfacesAsSingleton]
public class DroidFileService : FileServiceBase
{
}
