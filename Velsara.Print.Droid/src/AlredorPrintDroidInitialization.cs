/*
 * Binds IPrintService to DroidPrintService in the shared dependency container, so later resolves
 * of that interface get this service.
 */
using Velsara.Common.Util;
using Velsara.Print.Interfaces;
using Velsara.Print.Droid.Services;

namespace Velsara.Print.Droid
{
    public class AlredorPrintDroidInitialization
    {
        /// <summary>
        /// Must run before any code resolves IPrintService from the container.
        /// </summary>
        public static void RegisterTypesToDependencyInjectionContainer()
        {
            StwDependencyContainerProvider.Container.RegisterType<IPrintService, DroidPrintService>();
        }
    }
}
