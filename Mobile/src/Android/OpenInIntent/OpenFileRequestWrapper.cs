/*
 * A request to open one file of this device that another app handed over. RequestAsync looks the
 * file up as a node of the local instance and reports its progress in Detail; Close deletes the
 * cached copy when DeleteCacheOnClose is set.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Mobile.Helper.RequestProcessing;
using Mobile.Interfaces;
using Mobile.ViewModels;
using SharedClasses;
using SharedClasses.Defines;
using SharedClasses.Properties;

namespace Mobile.UserSessionInterface
{
    class OpenFileRequestWrapper : INotifyPropertyChanged
    {
        readonly ISession session;
        string _detail;

        public OpenFileRequestWrapper(ISession session, FileItem item, string fullPath, bool openExternal)
        {
            this.session = session;
            Item = item;
            FullPath = fullPath;
            OpenExternal = openExternal;
        }

        internal FileItem Item { get; private set; }

        internal string FullPath { get; private set; }

        /// <summary>
        /// Opens the file in another app instead of showing it in this one.
        /// </summary>
        internal bool OpenExternal { get; private set; }

        public bool WaitForRequestCompletion { get; set; }

        public bool DeleteCacheOnClose { get; set; }

        /// <summary>
        /// Only looks the file up, without showing or opening it.
        /// </summary>
        public bool RequestOnly { get; set; }

        public bool RaiseFileClosedEventAfterSuccessfullyOpen { get; set; }

        public string Title
        {
            get { return Item.FileName; }
        }

        public string Detail
        {
            get { return _detail; }
            private set
            {
                if (value != _detail)
                {
                    _detail = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Gives the file as a view model, or null (with Detail saying why) when the instance does
        /// not know it.
        /// </summary>
        internal async Task<FolderFileNodeViewModel> RequestAsync()
        {
            Detail = TranslationGetter.Get("Opening...");

            var response = await session.FolderFileDetailsAsync(Item.RelativePath);

            if (response == null || response.Result != TLAPIResult.OK || response.ResultList == null || !response.ResultList.Any())
            {
                Logging.LogError("Failed to open {0}: {1}", Item.RelativePath, response == null ? null : response.Message);
                Detail = TranslationGetter.Get("Failed to open file");
                return null;
            }

            Detail = string.Empty;
            return new FolderFileNodeViewModel(session, response.ResultList.First());
        }

        internal void Close()
        {
            if (DeleteCacheOnClose && File.Exists(FullPath))
            {
                try
                {
                    File.Delete(FullPath);
                }
                catch (Exception ex)
                {
                    Logging.LogError("Failed to delete {0}: {1}", FullPath, ex);
                }
            }
        }
    }
}
