/*
 * Chooses and builds the detail pane for a selected item. A file node is matched, by its flags in
 * a fixed priority order, to one of several preview panes or a file details pane, and a share item
 * gets a share detail pane. Audio and picture panes receive a copy of the whole collection plus
 * the node's position in it; the others receive only the node. Panes are initialized, awaited
 * where async, before being returned.
 */
using System;
using Mobile.ViewModels;
using Xamarin.Forms;
using System.Threading.Tasks;
using Mobile.Views.Panes.DetailPanes.FileDetailPanes;
using System.Linq;
using Mobile.Interfaces;

namespace Mobile.Views.Panes.DetailPanes
{
    static class DetailPaneFactory
    {
        internal async static Task<DetailPane> GetDetailPaneAsync(ISession session, BaseViewModel item, ISelectableCollection allItems, Xamarin.Forms.Color backgroundColor, BaseViewModel parent)
        {

            if (item as FolderFileNodeViewModel != null)
            {
                var node = item as FolderFileNodeViewModel;

                if (node.IsFile)
                {
                    var allItemsCopy = allItems.GetItemCopy<FolderFileNodeViewModel>();

                    // First throws if no item in the copy has the node's Id; the index is the
                    // node's position in the copy, e.g. third item gives 2.
                    int i = Array.IndexOf(allItemsCopy, allItemsCopy.First((f) => f.Id == node.Id));

                    // Checks run in order, so a node flagged for both video and audio opens in the
                    // video view.
                    if(node.OpenInVideoView)
                    {
                        VideoPreviewView videoView = new VideoPreviewView(session, parent);
                        await videoView.InitAsync(node);

                        return videoView;
                    }
                    else if(node.OpenInAudioView)
                    {
                        AudioFileView audioView = new AudioFileView(session, backgroundColor, parent);
                        await audioView.InitAsync(i, allItemsCopy);

                        return audioView;
                    }
                    else if (node.ImagePreview)
                    {
                        var view = new PicturePreviewView(session, backgroundColor, parent);
                        view.Init(i, allItemsCopy);

                        return view;

                    }
                    else if (node.IsWebViewSupported)
                    {
                        var view = new WebviewPreviewView(session, backgroundColor, parent);
                        view.Init(node);

                        return view;
                    }
                    else if(node.IsAndroidPDFViewSupported)
                    {
                        var view = new AndroidPDFView(session, backgroundColor, parent);
                        view.Init(node);

                        return view;
                    }
                    else//this means we are showing file details
                    {
                        var view = new FileDetailsView(session, backgroundColor, parent);
                        view.Init(node);

                        return view;
                    }

                }
            }
            else if(item as ShareViewModel != null)
            {
                var shareViewModel = item as ShareViewModel;
                // Unlike the file panes, this view is not given the parent.
                ShareDetailView view = new ShareDetailView(session, backgroundColor);
                await view.InitAsync(shareViewModel);

                return view;
            }

            // Reached for folder nodes (IsFile false) and any item that is neither a file-folder
            // node nor a share, so callers get null.
            return null;
        }
    }
}
