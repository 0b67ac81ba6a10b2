/*
 * Builds an Android send intent for an email with a recipient, a subject, optional body text and
 * optional file attachments, then starts it through Forms.Context. The two shorter overloads pass
 * null for the missing body or attachments and call the full overload. Each attachment is first
 * copied into the app's external cache directory, and the file URI of that copy is attached. Any
 * exception is logged and reported as false, so true means only that the activity was started.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Net;
using Xamarin.Forms;
using Java.IO;
using Mobile.MobileDependencyServices;
using SharedClasses;
using SharedClasses.Helper;

namespace Mobile.Android.Helper
{
    class EmailService : IEmailService
    {
        #region IEmailService Members

        public bool SendEmail(string receiverEmailAddress, string subject, string content, string[] filesToAttach)
        {
            try
            {
                var emailIntent = new Intent(Intent.ActionSend);
                emailIntent.PutExtra(Intent.ExtraEmail, new[] {receiverEmailAddress});
                emailIntent.PutExtra(Intent.ExtraSubject, subject);

                if (!string.IsNullOrEmpty(content))
                {
                    emailIntent.PutExtra(Intent.ExtraText, content);
                }

                if (filesToAttach != null)
                {
                    var uris = new List<IParcelable>();
                    foreach (string fileToAttach in filesToAttach)
                    {
                        // Only the text after the last slash of the source path is used as the
                        // file name, and PathHelper picks the target path in the cache directory.
                        string cacheFileName =
                            PathHelper.FindFreeFilepath(global::Android.App.Application.Context.ExternalCacheDir.ToString(),
                                                        fileToAttach.Split('/').Last());
                        System.IO.File.Copy(fileToAttach, cacheFileName);
                        var file = new Java.IO.File(cacheFileName);
                        file.SetReadable(true, true);

                        global::Android.Net.Uri uri = global::Android.Net.Uri.FromFile(file);
                        Logging.LogInfo(uri.ToString());
                        emailIntent.PutExtra(Intent.ExtraStream, uri);
                        uris.Add(uri);
                    }

                    // With one file, the single ExtraStream set in the loop stays with ActionSend.
                    // With two or more, the action becomes ActionSendMultiple and ExtraStream is
                    // replaced by the whole URI list.
                    if (uris.Count > 1)
                    {
                        emailIntent.SetAction(Intent.ActionSendMultiple);
                        emailIntent.PutParcelableArrayListExtra(Intent.ExtraStream, uris);
                    }
                }

                // The message/rfc822 type narrows the handling apps to those that accept email
                // messages.
                emailIntent.SetType("message/rfc822");
                Forms.Context.StartActivity(emailIntent);
                return true;
            }
            catch (Exception ex)
            {
                Logging.LogError("SendEmail failed: {0}.", ex.Message);
                return false;
            }
        }

        public bool SendEmail(string receiverEmailAddress, string subject)
        {
            return SendEmail(receiverEmailAddress, subject, null);
        }

        public bool SendEmail(string receiverEmailAddress, string subject, string content)
        {
            return SendEmail(receiverEmailAddress, subject, content, null);
        }

        #endregion
    }
}
