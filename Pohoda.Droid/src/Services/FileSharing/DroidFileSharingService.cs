/*
 * Hands local files to other Android apps as FileProvider content URIs, using the authority
 * "package name plus .fileprovider". ViewFile opens one file with a view intent. ExportFile builds
 * a send or send-multiple intent carrying email extras and shows it in a chooser, and
 * SendFileByEmail reuses ExportFile. Both first check that some installed activity can handle the
 * intent. Failures are wrapped in AppException, with a separate code when no suitable app exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Net;
using Android.OS;
using AndroidX.Core.Content;
using Java.IO;
using Pohoda.Core;
using Pohoda.Core.Services.FileSharing;
using Pohoda.Core.Util;
using Velsara.Common.Exceptions;
using Velsara.Common.Extensions;
using File = Java.IO.File;

namespace Pohoda.Droid.Services.FileSharing;

public class DroidFileSharingService : FileSharingServiceBase
{
    /// <summary>
    /// Resolved on every access rather than cached, so each use sees whatever activity is on top at
    /// that moment.
    /// </summary>
    private Android.App.Activity AndroidContext => MvvmCross.Mvx.IoCProvider.Resolve<MvvmCross.Platforms.Android.IMvxAndroidCurrentTopActivity>().Activity;

    /// <summary>
    /// Only the first entry of FileDetailInfoList is opened: its path becomes a content URI typed
    /// with that entry's content type. The flags let the receiving app read the URI and open it as
    /// a new document and task that is kept out of history.
    /// </summary>
    public override Task ViewFile(FileShareInfo info)
    {
        try
        {
            var document = new File(info.FileDetailInfoList[0].FilePath);
            var uri = FileProvider.GetUriForFile(AndroidContext, AppInfo.Instance.PackageName + ".fileprovider", document);
            var intent = new Intent(Intent.ActionView);
            intent.SetDataAndType(uri, info.FileDetailInfoList[0].FileContentType);
            intent.SetFlags(ActivityFlags.GrantReadUriPermission | ActivityFlags.NewDocument | ActivityFlags.NewTask | ActivityFlags.NoHistory);
            EnsureActivityExists(intent);
            AndroidContext.StartActivity(intent);
            return Task.CompletedTask;
        }
        catch (ActivityNotFoundException exc)
        {
            throw new AppException("MphFileViewerAppNotAvailable", SharedStrings.FileViewerAppNotAvailable, exc);
        }
        catch (Exception exc)
        {
            throw new AppException("MphFileViewingFailed", SharedStrings.PdfDisplayingFailed, exc);
        }
    }

    public override Task ExportFile(FileShareInfo info)
    {
        try
        {
            bool isMultipleSharing = info.FileDetailInfoList.Count > 1;

            Intent intent;
            // This is a lazy query. The files are turned into URIs only when the query is
            // enumerated while filling the intent, so URI errors are still raised inside the try.
            var uris = info.FileDetailInfoList
                .Select(detailInfo => new File(detailInfo.FilePath))
                .Select(file => FileProvider.GetUriForFile(AndroidContext, AppInfo.Instance.PackageName + ".fileprovider",
                    file));

            // With several files, the intent type is the first file's content type.
            // EXTRA_MIME_TYPES then lists the remaining files' types plus text/plain. For example,
            // three PDFs give type application/pdf and extra types application/pdf,
            // application/pdf, text/plain. All URIs go into one parcelable list under
            // EXTRA_STREAM.
            if (isMultipleSharing)
            {
                intent = new Intent(Intent.ActionSendMultiple);
                intent.SetType(info.FileDetailInfoList[0].FileContentType);
                var fileTypes = info.FileDetailInfoList.Skip(count: 1).Select(x => x.FileContentType).ToList();
                fileTypes.Add("text/plain");
                intent.PutExtra(Intent.ExtraMimeTypes, fileTypes.ToArray());
                intent.PutParcelableArrayListExtra(Intent.ExtraStream, new List<IParcelable>(uris));
            }
            else
            {
                // With a single file, EXTRA_STREAM holds one URI, and EXTRA_MIME_TYPES is a single
                // string rather than an array.
                intent = new Intent(Intent.ActionSend);
                intent.SetType(info.FileDetailInfoList[0].FileContentType);
                intent.PutExtra(Intent.ExtraStream, uris.First());
                intent.PutExtra(Intent.ExtraMimeTypes, "text/plain");
            }
            
            
            intent.PutExtra(Intent.ExtraTitle, SharedStrings.ActionInvoicePrintTitle);
            intent.PutExtra(Intent.ExtraSubject, info.EmailSubject);

            // A null list skips this block, because the null-conditional comparison evaluates to
            // false. Blank addresses are dropped before the rest become EXTRA_EMAIL.
            if (info.RecipientEmailList?.Count > 0)
            {
                intent.PutExtra(Intent.ExtraEmail, info.RecipientEmailList.Where(x => !x.IsNullOrWhiteSpace()).ToArray());
            }

            if (!string.IsNullOrEmpty(info.CopyRecipientEmail))
            {
                intent.PutExtra(Intent.ExtraCc, new string[] { info.CopyRecipientEmail });
            }

            if (!string.IsNullOrEmpty(info.HiddenCopyRecipientEmail))
            {
                intent.PutExtra(Intent.ExtraBcc, new string[] { info.HiddenCopyRecipientEmail });
            }

            if (!string.IsNullOrEmpty(info.EmailText))
            {
                intent.PutExtra(Intent.ExtraText, info.EmailText);
            }

            intent.SetFlags(ActivityFlags.GrantReadUriPermission | ActivityFlags.ClearTop);
            EnsureActivityExists(intent);
            // EnsureActivityExists checks the inner send intent rather than the chooser. The
            // chooser therefore opens only when some app can accept the share.
            AndroidContext.StartActivity(Intent.CreateChooser(intent, SharedStrings.ActionInvoiceExport));
            return Task.CompletedTask;
        }
        catch (ActivityNotFoundException exc)
        {
            throw new AppException("MphFileExportAppNotAvailable", SharedStrings.FileExportAppNotAvailable, exc);
        }
        catch (Exception exc)
        {
            throw new AppException("MphFileExportFailed", SharedStrings.PdfDisplayingFailed, exc);
        }
    }

    public override Task SendFileByEmail(FileShareInfo info)
    {
        return ExportFile(info); // export = call Share intent to give the user the option to share the file in some way
    }

    /// <summary>
    /// Throws ActivityNotFoundException carrying the intent's action when no installed activity
    /// resolves the intent. The callers map that exception to their "not available" AppException.
    /// When the intent or the top activity is null, it returns without checking.
    /// </summary>
    private void EnsureActivityExists(Intent intent)
    {
        if (intent == null || AndroidContext == null)
        {
            return;
        }

        if (intent.ResolveActivity(AndroidContext.PackageManager) == null)
        {
            throw new ActivityNotFoundException(intent.Action);
        }
    }
}
