using System;
using System.Collections.ObjectModel;
using System.Diagnostics;

using BaseServer.TransportObjects.FilesFolders;
using BaseServer.TransportObjects.Operations;
using BaseServer.Core.TL.Helper;

using SharedClasses.Defines;

using Newtonsoft.Json;

namespace BaseServer.Core.SAL
{
    /// <summary>
    /// Based on the response of CreateStorageNodeTree we decide how to react further. 
    /// We can react on a given error result.
    /// We can also access the created StorageNodeTree
    /// </summary>
    class StorageNodeTreeResponse
    {
        public StorageNodeTreeResponse(TLAPIResult result, StorageNodeTree subTree)
        {
            Result = result;
            SubTree = subTree;
        }

        public TLAPIResult Result { get; set; }

        public StorageNodeTree SubTree { get; set; }
    }

    /// <summary>
    /// This represents a collection of file and folder nodes 
    /// </summary>
    public class StorageNodeTree
    {
        #region Constructor

        /// <summary>
        /// Creates a storage node tree.
        /// </summary>
        public StorageNodeTree()
        {
            node = null;
            children = null;
            numNodes = 0;   //WinNode + all childs
        }

        /// <summary>
        /// Creates a storage node tree of necessary size.
        /// </summary>
        /// <param name="storageAccessProvider">The StorageAccessProvider that should perform the actual tree creation.</param>
        /// <param name="newNode">The root node of the tree</param>
        /// <param name="delegateFunction">An openly chosen error handling for the tree creation.</param>
        public StorageNodeTree(StorageAccessProvider storageAccessProvider, StorageNode newNode, StorageNodeTreeDelegate delegateFunction)
        {
            node = null;
            children = null;
            numNodes = 0;   //WinNode + all childs
            treeFileSize = 0;

            StorageNodeTreeResponse serviceResponse = null;

            if (delegateFunction != null)
            {
                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();
                serviceResponse = CreateStorageNodeTreeRecursive(storageAccessProvider, newNode, delegateFunction, stopWatch);
            }
            else
            {
                serviceResponse = CreateStorageNodeTreeRecursive(storageAccessProvider, newNode);
            }

            if (serviceResponse != null)
            {
                node = serviceResponse.SubTree.node;
                numNodes = serviceResponse.SubTree.numNodes;
                children = serviceResponse.SubTree.children;
                treeFileSize = serviceResponse.SubTree.treeFileSize;
            }
        }
        #endregion

        #region Members

        /// <summary>
        /// Access to the WinNode
        /// </summary>
        public StorageNode node { get; private set; }

        /// <summary>
        /// Access to the child nodes
        /// </summary>
        public Collection<StorageNodeTree> children { get; private set; }

        /// <summary>
        /// Total number of nodes created
        /// </summary>
        public int numNodes { get; private set; }
        public long treeFileSize { get; private set; }
        #endregion
        internal void AppendTree(StorageNodeTree subTree)
        {
            if (children == null)
                children = new Collection<StorageNodeTree>();

            children.Add(subTree);
            numNodes += subTree.numNodes;
            treeFileSize += subTree.treeFileSize;
        }

        /// <summary>
        /// Create the file system storage node tree.
        /// </summary>
        /// <returns>The result of the creation together with the created subtree.</returns>
        private StorageNodeTreeResponse CreateStorageNodeTreeRecursive(StorageAccessProvider storageAccessProvider, 
            StorageNode newNode,
            StorageNodeTreeDelegate delegateFunction = null, 
            Stopwatch stopWatch = null)
        {
            //We wanna stop the whole recursion
            if (delegateFunction != null)
            {
                if (delegateFunction(stopWatch, newNode))
                {
                    return new StorageNodeTreeResponse(TLAPIResult.WARNING_STOP_CREATING_STORAGE_TREE, new StorageNodeTree());
                }
            }

            //We know nothing about the file or folder for some reason
            if (newNode == null)
            {
                return new StorageNodeTreeResponse(TLAPIResult.FAIL_NOT_EXIST, new StorageNodeTree());
            }

            //The node is a symlink
            if (newNode.Type.Equals(FolderFileNode.FolderFileNodeType.SymbolicLink))
            {
                return new StorageNodeTreeResponse(TLAPIResult.FAIL_IS_SYMBOLIC_LINK, new StorageNodeTree());
            }

            //Subtree
            StorageNodeTree subTree = new StorageNodeTree();
            subTree.node = newNode;
            subTree.numNodes++;

            if (newNode.IsFile)
            {
                subTree.treeFileSize = newNode.FileSize; 
            }

            //Add the following tree nodes to the main node
            if (newNode.IsDirectory)
            {
                //Load all nodes in the current directory
                TLAPIResponseFolderFileNode childResponse = newNode.GetChildren();

                if (childResponse.Result != TLAPIResult.SUCCESS)
                {
                    //Deliver error
                    return new StorageNodeTreeResponse(childResponse.Result, new StorageNodeTree());
                }

                //If there are more to this path then the one file and no error occured
                if (childResponse.ResultList != null)
                {
                    foreach (FolderFileNode node in childResponse.ResultList)
                    {
                        StorageNode childNode = storageAccessProvider.GetStorageAccess(node.Id, newNode.RequestAuthToken);

                        if (childNode != null)
                        {
                            StorageNodeTreeResponse childStorageNode = CreateStorageNodeTreeRecursive(storageAccessProvider, childNode, delegateFunction, stopWatch);

                            //Add this child node to the created node
                            if (childStorageNode != null)
                            {
                                if (childStorageNode.Result == TLAPIResult.SUCCESS)
                                {
                                    subTree.AppendTree(childStorageNode.SubTree);
                                }
                                //The user decided to stop tree creation at some point
                                else if (childStorageNode.Result == TLAPIResult.WARNING_STOP_CREATING_STORAGE_TREE)
                                {
                                    return new StorageNodeTreeResponse(TLAPIResult.WARNING_STOP_CREATING_STORAGE_TREE, new StorageNodeTree());
                                }
                                //Ignore any other error
                            }
                        }
                    }
                }
            }

            return new StorageNodeTreeResponse(TLAPIResult.SUCCESS, subTree);
        }//createStorageNodeTreeRescursive
    }
}
