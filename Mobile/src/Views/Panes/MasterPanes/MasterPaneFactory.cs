using System;
using Mobile.Controls;
using Mobile.Interfaces;
using Mobile.ViewModels;
using Mobile.Helper;

using BaseServer.TransportObjects.FilesFolders;
using SharedClasses.Defines;

namespace Mobile.Views.Panes.MasterPanes
{
    /// <summary>
    /// Factory for master panes.
    /// </summary>
    internal static class MasterPaneFactory
    {
        /// <summary>
        /// Get a master pane.
        /// </summary>
        /// <param name="session">The session to use.</param>
        /// <param name="parentItem">The view-model belonging to this pane (or null for root view when not-logged-in or the profile pane).</param>
        /// <param name="focusedNodeId">The id of a node that should be focused (or null for none).</param>
        /// <returns>The master pane.</returns>
        internal static MasterPane GetMasterPane(ISession session, BaseViewModel parentItem, string focusedNodeId)
        {
            if (parentItem == null)
            {
                // Not sure if we are logged in
                var deviceList = new DeviceListView(session);
                deviceList.Init();

                return deviceList;
            }

            var instanceInfo = parentItem as InstanceInfoViewModel;

            if (instanceInfo != null)
            {
                var browserRoot = new FolderFileNodeViewModel(session, new FolderFileNode(instanceInfo.InstanceID.ToString("N"))
                {
                    Title = instanceInfo.Title, 
                    Permissions = StorageAccessPermissions.Full
                });

                var contentList = new FolderContentListView(browserRoot, session);
                contentList.Init(focusedNodeId);

                return contentList;
            }

            var folderFileNode = parentItem as FolderFileNodeViewModel;

            if (folderFileNode != null)
            {
                var model = folderFileNode;
                
                if (model.IsDirectory)
                {
                    if (model.Type == FolderFileType.PictureFolder)
                    {
                        var picturesPane = new PicturePane(model, session);
                        picturesPane.Init();

                        return picturesPane;
                    }
                    
                    if (model.Type == FolderFileType.SharesRoot)
                    {
                        var sharesList = new ShareListView(model, session);
                        sharesList.Init();

                        return sharesList;
                    }

                    var contentList = new FolderContentListView(model, session);
                    contentList.Init(focusedNodeId);

                    return contentList;
                }
            }

            return null;
        }
    }
}
