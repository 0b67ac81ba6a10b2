/*
 * Declares file and folder calls, each authorized by a RemoteInstanceAccessToken and addressed by
 * node path. They cover reading, listing, deleting, renaming, moving or copying, creating folders,
 * downloading, image previews, uploads and shares. Streamed results come back as a
 * TLDownloadToResponse, and the rest come back as TLAPI responses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SharedClasses.Defines;
using SharedClasses.RestTransportObjects.APIv1.User.Token;
using BaseServer.TransportObjects.Operations;
using BaseServer.TransportObjects.Operations.Transfers;
using BaseServer.Core.SAL.Operations;
using BaseServer.Core.TL.Helper;

namespace BaseServer.Core.TL
{
    public interface ITLAPI_StorageNode
    {
        /// <summary>
        /// ReadFile takes a position and a length and can ask for a content hash.
        /// </summary>
        TLDownloadToResponse ReadFile(RemoteInstanceAccessToken remoteInstanceAccessToken, string nodePath, long position, long length, bool contentHash);
        TLAPIResponseFolderFileNode GetFolderChildren(RemoteInstanceAccessToken remoteInstanceAccessToken, string nodePath);
        TLAPIResponse DeleteFilesFolders(RemoteInstanceAccessToken remoteInstanceAccessToken, IEnumerable<string> nodePaths, bool moveToRecycleBin);
        TLAPIResponseBool RenameNode(RemoteInstanceAccessToken remoteInstanceAccessToken, string srcPath, string newName);
        /// <summary>
        /// Move and copy share one asynchronous call, chosen by isMoveOperation. The source paths
        /// are passed as a single JSON string.
        /// </summary>
        TLAPIResponseAsyncFileOp MoveCopyFileFolderAsync(RemoteInstanceAccessToken remoteInstanceAccessToken, string jsonNodePaths, string destinationPath, bool isMoveOperation);
        TLAPIResponseBool CreateFolder(RemoteInstanceAccessToken remoteInstanceAccessToken, string path);
        /// <summary>
        /// DownloadTo takes several names at once. flatZip and parentPath are optional and default
        /// to false and null.
        /// </summary>
        TLDownloadToResponse DownloadTo(RemoteInstanceAccessToken remoteInstanceAccessToken, IEnumerable<string> names, bool flatZip = false, string parentPath = null);
        TLAPIResponseFolderFileNode GetNode(RemoteInstanceAccessToken remoteInstanceAccessToken, string path);
        TLAPIResponseBool FolderFileExists(RemoteInstanceAccessToken remoteInstanceAccessToken, string path);
        TLDownloadToResponse GetSquareIconStreamWriter(RemoteInstanceAccessToken remoteInstanceAccessToken, string nodePath, int squareWidth);
        /// <summary>
        /// The parameter order here is width, height, keepAspectRatio, unlike
        /// IImageFileReader.ScaledImage, which puts keepAspectRatio before the sizes.
        /// </summary>
        TLDownloadToResponse ScaledImageStreamWriter(RemoteInstanceAccessToken remoteInstanceAccessToken, string nodePath, int width, int height, bool keepAspectRatio);
        /// <summary>
        /// UploadFile takes the file body as a Stream, together with an mtime and a
        /// SALMoveCopyState.
        /// </summary>
        TLAPIResponse UploadFile(RemoteInstanceAccessToken remoteInstanceAccessToken, string folderId, string filename, Stream inputStream, DateTime mtime, SALMoveCopyState fileOperationState);
        TLAPIResponseCreateShares CreateShare(RemoteInstanceAccessToken remoteInstanceAccessToken, string path, string[] emails, StorageAccessPermissions access);
    }
}
