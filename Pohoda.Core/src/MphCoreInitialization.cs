using MvvmCross;
using MvvmCross.IoC;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Pohoda.Core.Extensions;
using Pohoda.Core.Services;
using Pohoda.Core.Services.Drawing;
using Pohoda.Core.Util;
using Velsara.Calculations;
using Velsara.Common;
using Velsara.Common.Drawing;
using Velsara.Isdoc;
using Velsara.DependencyInjection;
using Velsara.DocumentTemplateVariables;
using Velsara.eKasa;
using Velsara.QrCode;
using Velsara.Mobile.LorbeVik.Integration;
using Velsara.Pdf.QrCode;
using Velsara.Print;
using Velsara.ServerCertificateValidation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Pohoda.Core.Combiners;
using Velsara.Pdf.Interfaces;

namespace Pohoda.Core
{
    public static class MphCoreInitialization
    {
        /// <summary>
        /// Since Velsara.DependencyInjection 1.0.57.0 registration of transient services by default uses "export-first" strategy, in constructor injection for types not
        /// exported prior to registration these exceptions occur => https://github.com/MvvmCross/MvvmCross/issues/2777#issuecomment-1317816695.
        /// While we overhauled our interface methods to also export to overcome these exceptions, we keep additional types registration on one place because normally also forms should be registered here.
        /// </summary>
        public static void RegisterTypesToDependencyInjectionContainer(params Type[] additionalAssemblyTypesToScanForDiTypes)
        {
            Assembly assembly = typeof(App).GetTypeInfo().Assembly;
            // The assembly scan runs first, so the explicit registrations below replace any
            // matching scanned ones.
            assembly.RegisterTypesFromAssemblyToDependencyContainer();

            // Settings come from a factory, so each resolve returns CrossSettings.Current.
            Mvx.IoCProvider.RegisterType<ISettings>(() => CrossSettings.Current);

            // Registers the open generic type, so closed forms with five type arguments can be
            // resolved.
            MvxIoCContainerExtensions.RegisterType(Mvx.IoCProvider, typeof(DocumentLiquidationByCashTransactionService<,,,,>));

            Mvx.IoCProvider.RegisterType<IPdfQrCodeManager, PdfQrCodeManager>();
            Mvx.IoCProvider.RegisterType<IDrawingService, DrawingService>();

            // settings IJsonSerializationService (now only SyncIntegrationJsonSerializationService) must be called before Core common service Api clients resolving begin!
            Mvx.IoCProvider.Resolve<IJsonSerializationService>().SetupSettings();

            // Each marker type identifies an assembly whose services get registered. Types passed
            // in by the caller are added to the same scan.
            IEnumerable<Type> stwAssemblyMarkers = Velsara.Common.Util.Enumerables.Create(typeof(IVelsaraQrCodeAssemblyMarker), typeof(IVelsaraPrintAssemblyMarker),
                typeof(IVelsaraCalculationsAssemblyMarker), typeof(IVelsaraDocumentTemplateVariablesAssemblyMarker), typeof(IVelsaraIsdocAssemblyMarker),
                typeof(IVelsaraEkasaAssemblyMarker), typeof(IVelsaraCommonAssemblyMarker), typeof(IVelsaraServerCertificateValidationAssemblyMarker), typeof(IVelsaraMobileLorbeVikIntegrationAssemblyMarker))
                .Concat(additionalAssemblyTypesToScanForDiTypes);

            // Registration is keyed to the version of the running application.
            StwDependencyRegistrationExtensions.RegisterServicesFromAssembliesOfTypes(new AlredorDependencyRegistrar(), AppInfo.Instance.ApplicationVersionType.GetStwVersion(), stwAssemblyMarkers.ToArray());
        }

        public static IEnumerable<Assembly> GetValueCombinerAssemblies()
        {
            // Only the assembly containing JoinNotEmptyStringsValueCombiner is returned.
            yield return typeof(JoinNotEmptyStringsValueCombiner).Assembly;
        }
    }
}
