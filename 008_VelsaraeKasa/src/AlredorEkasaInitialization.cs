using Velsara.Common.Util;
using Velsara.eKasa.Requests;

namespace Velsara.eKasa
{
    /// <summary>
    /// Registers the cash register print requests with the shared container; call it before any of
    /// these requests is resolved from it.
    /// </summary>
    public static class AlredorEkasaInitialization
    {
        public static void RegisterTypesToDependencyInjectionContainer()
        {
            // Each request is resolvable through its generic IEkasaRequest interface, keyed by the
            // request's own type.
            AlredorDependencyContainerProvider.Container.RegisterType<IEkasaRequest<EkasaPrintDocumentRequest>,EkasaPrintDocumentRequest>();
            AlredorDependencyContainerProvider.Container.RegisterType<IEkasaRequest<EkasaPrintZreportRequest>, EkasaPrintZreportRequest>();
            AlredorDependencyContainerProvider.Container.RegisterType<IEkasaRequest<EkasaPrintXreportRequest>, EkasaPrintXreportRequest>();
            AlredorDependencyContainerProvider.Container.RegisterType<IEkasaRequest<EkasaPrintCopyOfLastDocumentRequest>, EkasaPrintCopyOfLastDocumentRequest>();
            AlredorDependencyContainerProvider.Container.RegisterType<IEkasaRequest<EkasaPrintServiceInfoRequest>, EkasaPrintServiceInfoRequest>();
            AlredorDependencyContainerProvider.Container.RegisterType<IEkasaRequest<EkasaPrintCashInRequest>, EkasaPrintCashInRequest>();
            AlredorDependencyContainerProvider.Container.RegisterType<IEkasaRequest<EkasaPrintCashOutRequest>, EkasaPrintCashOutRequest>();

            // Each request is also registered as itself, so callers can resolve the concrete type
            // directly; removing either block breaks resolution by that key.
            AlredorDependencyContainerProvider.Container.RegisterType<EkasaPrintDocumentRequest, EkasaPrintDocumentRequest>();
            AlredorDependencyContainerProvider.Container.RegisterType<EkasaPrintZreportRequest, EkasaPrintZreportRequest>();
            AlredorDependencyContainerProvider.Container.RegisterType<EkasaPrintXreportRequest, EkasaPrintXreportRequest>();
            AlredorDependencyContainerProvider.Container.RegisterType<EkasaPrintCopyOfLastDocumentRequest, EkasaPrintCopyOfLastDocumentRequest>();
            AlredorDependencyContainerProvider.Container.RegisterType<EkasaPrintServiceInfoRequest, EkasaPrintServiceInfoRequest>();
            AlredorDependencyContainerProvider.Container.RegisterType<EkasaPrintCashInRequest, EkasaPrintCashInRequest>();
            AlredorDependencyContainerProvider.Container.RegisterType<EkasaPrintCashOutRequest, EkasaPrintCashOutRequest>();
        }
    }
}
