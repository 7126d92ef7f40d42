/*
 * Binds the QR code service interface in the shared dependency container to a locale-specific
 * implementation chosen from the application locale. The public entry point delegates to a private
 * switch. The Slovak branch also registers single shared CRC32 and LZMA compression instances.
 */
using Velsara.Common.Constants.Enums;
using Velsara.Common.Util;
using Velsara.QrCode.Algorithms;
using Velsara.QrCode.Interfaces;
using Velsara.QrCode.Services;

namespace Velsara.QrCode
{
    public class AlredorQrCodeInitialization
    {
        /// <summary>
        /// Must run before anything resolves IAlredorQrCodeService from the container.
        /// </summary>
        public static void RegisterTypesToDependencyInjectionContainer(StwApplicationLocaleEnum applicationLocale)
        {
            RegisterQrCodeService(applicationLocale);
        }

        private static void RegisterQrCodeService(StwApplicationLocaleEnum applicationLocale)
        {
            // Only Czech and Slovak are handled. Any other locale throws, so startup fails here
            // instead of leaving the interface unregistered.
            switch (applicationLocale)
            {
                case StwApplicationLocaleEnum.Czech:
                    StwDependencyContainerProvider.Container.RegisterType<IAlredorQrCodeService, CzStwQrCodeService>();
                    break;
                case StwApplicationLocaleEnum.Slovak:
                    StwDependencyContainerProvider.Container.RegisterType<IAlredorQrCodeService, SkStwQrCodeService>();
                    // The instances are created once at registration. The Czech branch registers
                    // neither.
                    StwDependencyContainerProvider.Container.RegisterSingleton<ICrc32Algorithm>(new Crc32Algorithm());
                    StwDependencyContainerProvider.Container.RegisterSingleton<ILzmaCompression>(new LzmaCompressionService());
                    break;
                default:
                    throw new System.Exception("Unknown locale for registering QrCode service");
            }
        }
    }
}
