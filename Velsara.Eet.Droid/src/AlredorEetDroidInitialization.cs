/*
 * Registers the Android implementations of certificate access, hashing, signing, request sending
 * and XML validation in the dependency container, and also registers the application context as a
 * singleton. On devices below API level 21 it also replaces the default HTTPS socket factory for
 * the whole process. Run it before any of these interfaces are resolved.
 */
using Android.OS;
using Javax.Net.Ssl;
using Velsara.Common.Util;
using Velsara.Eet.Droid.Net;
using Velsara.Eet.Droid.Security;
using Velsara.Eet.Net;
using Velsara.Eet.Droid.Serialization;
using Velsara.Eet.Security;
using Velsara.Eet.Serialization;
using Android.Content;

namespace Velsara.Eet.Droid
{
    public static class AlredorEetDroidInitialization
    {
        public static void RegisterTypesToDependencyInjectionContainer(Android.Content.Context applicationContext)
        {
            StwDependencyContainerProvider.Container.RegisterSingleton<Context>(applicationContext);	
            StwDependencyContainerProvider.Container.RegisterType<ICertificateProvider, AndroidCertificateProvider>();
            StwDependencyContainerProvider.Container.RegisterType<IHashGenerator, AndroidHashGenerator>();
            StwDependencyContainerProvider.Container.RegisterType<ISigner, AndroidSigner>();
            StwDependencyContainerProvider.Container.RegisterType<IRequestSender, AndroidRequestSender>();
            // The validator is registered as one shared instance, so the schema set it builds on
            // first use is compiled once and then reused for every validation.
            StwDependencyContainerProvider.Container.RegisterSingleton<IEetXmlValidator>(new DroidEetXmlValidator());

            ////// Android < API 21 does not support Tls1.2 and Tls1.1 hence wwe need to add these protocols ourselves
            //// reference https://developer.xamarin.com/recipes/android/security/ssl/update_android_tls/
            if ((int)Build.VERSION.SdkInt < 21)
            {
                // This static assignment affects every HttpsURLConnection created afterwards, not
                // only EET requests.
                HttpsURLConnection.DefaultSSLSocketFactory = new TlsSocketFactory(); 
            }
        }
    }
}
