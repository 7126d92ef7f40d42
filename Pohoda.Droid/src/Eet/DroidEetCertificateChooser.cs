using System.Threading.Tasks;
using Android.App;
using Android.OS;
using MvvmCross;
using Pohoda.Core.Eet;
using Pohoda.Droid.Helpers;
using Pohoda.Droid.Services;
using Pohoda.Droid.Views;
using Velsara.Eet.Clients;

namespace Pohoda.Droid.Eet
{
    /// <summary>
    /// Gets the alias of the EET signing certificate, offering to install one when none is
    /// available.
    /// </summary>
    public class DroidEetCertificateChooser : IEetCertificateChooser
    {
        public async Task<string> ChooseCertificate(EetConfiguration config)
        {
            var certificateManager = new Velsara.Eet.Droid.Security.AndroidCertificateManager();

            var activity = Mvx.IoCProvider.Resolve<ICurrentActivityResolver>().CurrentTopActivity;
            // A null alias means no certificate was chosen or found.
            var certAlias = await certificateManager.RequestCertificateAccess(config, activity);

            // ziskani certificate alias (pokud neni certifikat nainstalovan tak se nahraje a ziska alias)
            if (certAlias == null && Build.VERSION.SdkInt >= BuildVersionCodes.P) // runtime spoléhající na KeyChain API funguje pouze u Android 9 a výše
            {
                // Installing needs MainActivity for its completion source; from other screens null
                // is returned.
                if(activity is MainActivity mainActivity) //pouze pokud jsme v mainActivity dialog, jinak certifikat nebudu instalovat
                {
                    //musi byt vlastni dialog s Yes/No dialogem, protoze kdyz jdeme instalovat certifikat, tak nechceme aby se vracel na vyber certifikatu (pokud uzivatel normalne zmackne ano, tak by se vratil)
                    var dialogResult = new TaskCompletionSource<bool>();
                    // The message is empty; the title alone tells the user the certificate is
                    // missing.
                    DialogHelper.ShowYesNoDialog(activity,
                        onPositiveClick: () => dialogResult.TrySetResult(true),
                        positiveClickButton: Core.SharedStrings.Install,
                        onNegativeClick: () => dialogResult.TrySetResult(false),
                        negativeClickButton: Core.SharedStrings.Cancel,
                        message: string.Empty,
                        title: Core.SharedStrings.CertificateNotSelected);
                    // Alias is requested again only when the user agrees and the install succeeds;
                    // otherwise it stays null.
                    if (await dialogResult.Task && await certificateManager.SelectAndInstallCertificateToSystem(mainActivity,
                                                                        mainActivity.GetInstallCertificateTaskCompletionSource))
                    {
                        //pokud je certifikat nahrany v systemu, tak jeste jednou zkusi ziskat jeho alias k odemknuti klice (protoze se v predchozim zjevne nenasel protoze certifikat nebyl nahrany)
                        certAlias = await certificateManager.RequestCertificateAccess(config, mainActivity);
                    }
                }
                
            }

            // Can be null on Android below 9, when the user cancels, or when the install fails.
            return certAlias;
        }
    }
}
