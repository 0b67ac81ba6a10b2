/*
 * Opens downloaded files in other installed apps through Android view intents, and tells the
 * shared code where downloads are kept. A local path becomes a file URI, and its MIME type is
 * taken from the text after the last dot. A view intent with that data and type is then started
 * from the Forms context; any failure is logged, not thrown. A separate check asks the package
 * manager whether any activity can view a given MIME type.
 */
using System;
using BaseServer.Core.TL;
using Mobile.MobileDependencyServices;
using SharedClasses.DependencyResolver;
using SharedClasses;
using Android.App;
using Android.Webkit;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Mobile.Android.Controls;
using Xamarin.Forms;
using Android.Widget;
using Java.Util;
using BaseServer.Core.TL.Helper.Protocol;
using Mobile.Android.Extensions;
using System.Linq;
using Object = Java.Lang.Object;

namespace Mobile.Android.Helper
{
    internal sealed class ExternalFileHandler : IExternalFileHandler
    {
        public ExternalFileHandler()
        {
        }

        /// <summary>
        /// Text files, HTML among them, are shown in a web view; the MIME type is taken from the
        /// text after the last dot.
        /// </summary>
        public bool CanBeShownInWebView(String filename)
        {
            return SharedClasses.ToolsMimeTypes.GetMimeType(filename.Split('.').Last()).StartsWith("text/", StringComparison.Ordinal);
        }

        /// <summary>
        /// Resolves the public Downloads folder on external storage and creates it if it is
        /// missing; every read repeats this check.
        /// </summary>
        public string CachePath
        {
            get
            {
                var dir = global::Android.OS.Environment.GetExternalStoragePublicDirectory(global::Android.OS.Environment.DirectoryDownloads);
                var path = dir.ToString();
                if (!System.IO.Directory.Exists(path))
                {
                    System.IO.Directory.CreateDirectory(path);
                }
                return path;
            }
        }

        public void OpenUriExternal(string uriToOpen, View triggerButton)
        {
            // WARNING do not display toast. This function is sometimes triggered automatically after opening the page.

            //https://developer.android.com/guide/components/intents-common
            //https://developer.android.com/training/sharing/send

            try
            {
                var pathParts = uriToOpen.Split('.');
                var fileExtension = pathParts.Last();
                var mimeType = SharedClasses.ToolsMimeTypes.GetMimeType(fileExtension);
                Intent intent = new Intent(Intent.ActionView);
                intent.SetType(mimeType);
                var uriToOpenParsed = global::Android.Net.Uri.Parse(uriToOpen);
                // Sets both the data and the type together, so the type is not lost when the data
                // is set.
                intent.SetDataAndType(uriToOpenParsed, mimeType);
                Xamarin.Forms.Forms.Context.StartActivity(intent);
            }
            catch (Exception ex)
            {
                Logging.LogError("Failed to launch intent for URI {0}: {1}.", uriToOpen, ex);
            }
        }


        public void OpenExternal(string localFilename, IToolbarButtonControl triggerButton)
        {
            // triggerButton must not be null, because its View is read to build the call.
            OpenUriExternal("file://" + localFilename, triggerButton.View);
        }

        public bool CanMimeTypeBeOpenedExternal(string mimeType)
        {
            try
            {
                // Package archives are reported as openable without asking which apps are
                // installed.
                if (mimeType == "application/vnd.android.package-archive")
                {
                    return true;
                }

                Intent intent = new Intent(Intent.ActionView);
                intent.SetType(mimeType);

                PackageManager packageManager = global::Android.App.Application.Context.PackageManager;
                var list = packageManager.QueryIntentActivities(intent, PackageInfoFlags.Activities);
                // True when at least one activity can view this type; any exception counts as not
                // openable.
                return list.Count > 0;
            }
            catch (Exception ex)
            {
                Logging.LogError("Failed to check activities for mime type {0}: {1}.", mimeType, ex);
                return false;
            }
        }


    }

}
