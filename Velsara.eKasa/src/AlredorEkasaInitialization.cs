/*
 * Registers the seven print request types with the shared dependency container so that they can be
 * resolved later. Each type is registered twice: once under its IEkasaRequest<T> interface, where
 * T is the request class itself, and once under its own concrete type. The method must run before
 * any of these requests are resolved through the container.
 */
using Velsara.Common.Util;
using Velsara.eKasa.Requests;

namespace Velsara.eKasa
{
    public static class AlredorEkasaInitialization
    {
        /// <summary>
        /// Adding a new print request takes both registrations below. Otherwise it can be resolved
        /// only in one of the two ways.
        /// </summary>
        public static void RegisterTypesToDependencyInjectionContainer()
        {
            StwDependencyContainerProvider.Container.RegisterType<IEkasaRequest<EkasaPrintDocumentRequest>,EkasaPrintDocumentRequest>();
            StwDependencyContainerProvider.Container.RegisterType<IEkasaRequest<EkasaPrintZreportRequest>, EkasaPrintZreportRequest>();
            StwDependencyContainerProvider.Container.RegisterType<IEkasaRequest<EkasaPrintXreportRequest>, EkasaPrintXreportRequest>();
            StwDependencyContainerProvider.Container.RegisterType<IEkasaRequest<EkasaPrintCopyOfLastDocumentRequest>, EkasaPrintCopyOfLastDocumentRequest>();
            StwDependencyContainerProvider.Container.RegisterType<IEkasaRequest<EkasaPrintServiceInfoRequest>, EkasaPrintServiceInfoRequest>();
            StwDependencyContainerProvider.Container.RegisterType<IEkasaRequest<EkasaPrintCashInRequest>, EkasaPrintCashInRequest>();
            StwDependencyContainerProvider.Container.RegisterType<IEkasaRequest<EkasaPrintCashOutRequest>, EkasaPrintCashOutRequest>();

            // Self-registrations let callers ask the container for the concrete request class by
            // its own type, not just through the generic interface.
            StwDependencyContainerProvider.Container.RegisterType<EkasaPrintDocumentRequest, EkasaPrintDocumentRequest>();
            StwDependencyContainerProvider.Container.RegisterType<EkasaPrintZreportRequest, EkasaPrintZreportRequest>();
            StwDependencyContainerProvider.Container.RegisterType<EkasaPrintXreportRequest, EkasaPrintXreportRequest>();
            StwDependencyContainerProvider.Container.RegisterType<EkasaPrintCopyOfLastDocumentRequest, EkasaPrintCopyOfLastDocumentRequest>();
            StwDependencyContainerProvider.Container.RegisterType<EkasaPrintServiceInfoRequest, EkasaPrintServiceInfoRequest>();
            StwDependencyContainerProvider.Container.RegisterType<EkasaPrintCashInRequest, EkasaPrintCashInRequest>();
            StwDependencyContainerProvider.Container.RegisterType<EkasaPrintCashOutRequest, EkasaPrintCashOutRequest>();
        }
    }
}
