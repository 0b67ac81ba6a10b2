using System;
using ProtoBuf;
using System.IO;
using System.Collections.Generic;

namespace BaseServer.TransportObjects.FilesFolders
{
  /// <summary>
  /// A node in a folder file structure.
  /// </summary>
  public class FolderFileNode : ITransportObject
  {
    public enum FolderFileNodeType
    {
      IMAGE = 0,
      AUDIO = 1,
      MOVIE = 2,
      DOCUMENT = 3,
      UNKNOWN = 4
    }

    public enum FolderFileProperty
    {
      UNKNOWN = 0,
      AUTHOR = 1,
      TEXT = 2,
      TITLE = 3,
      COMMENT = 4
    }

    /// <summary>
    /// ID of thr folder parent or document.
    /// For a document this is the Service ID found in the derived metadata.
    /// </summary>
    [ProtoMember(1, IsRequired = false)]
    public string Id { get; set; }

    /// <summary>
    /// Name of the actual folder or the Title for a document. (header data)
    /// </summary>
    [ProtoMember(2, IsRequired = false)]
    public string Title { get; set; }

    /// <summary>
    /// Date and time the document was updated (modified).
    /// </summary>
    [ProtoMember(3, IsRequired = false)]
    public DateTime UpdatedAt { get; set; }

    /// <summary>
    /// File sized of the document (if there is no file assocated the size will be 0).
    /// </summary>
    [ProtoMember(4, IsRequired = false)]
    public long FileSize { get; set; }

    /// <summary>
    /// Content based preview exists
    /// </summary>
    [ProtoMember(6, IsRequired = false)]
    public bool ImagePreview { get; set; }

    /// <summary>
    /// Document type currently same as the Windows Category
    /// </summary>
    [ProtoMember(7, IsRequired = false)]
    public int _type { get; set; }

    /// <summary>
    /// This is not a document, but a document folder
    /// </summary>
    [ProtoMember(8, IsRequired = false)]
    public bool IsDirectory { get; set; }

    /// <summary>
    /// Document type name (default mime type reported by the underlying file system)
    /// </summary>
    [ProtoMember(10, IsRequired = false)]
    public string DocTypeName { get; set; }

    /// <summary>
    /// FolderPermissions defines the kind of access a given instance should have towards a folder. These permissions will be enforced
    /// when the given instance tries to share a folder or access a document / folder not owned by itself.
    /// </summary>
    [ProtoMember(12, IsRequired = false)]
    public int _permissions { get; set; }

    /// <summary>
    /// Folder is shared and the instance is reachable over the network
    /// </summary>
    [ProtoMember(13, IsRequired = false)]
    public bool? IsOnline { get; set; }

    /// <summary>
    /// Folder is shared and the file server is operating on this instance
    /// </summary>
    [ProtoMember(14, IsRequired = false)]
    public bool? IsMyInstance { get; set; }

    /// <summary>
    /// Operating system the file server is running on if enabled
    /// </summary>
    [ProtoMember(15, IsRequired = false)]
    public int? _os { get; set; }

    /// <summary>
    /// User name on Windows that is the owner of the folder
    /// </summary>
    [ProtoMember(16, IsRequired = false)]
    public string OwnerName { get; set; }

    /// <summary>
    /// Folder sharing is temporary and will be removed when the instance restarts (protoBuf-net fix)
    /// </summary>
    [ProtoMember(17, IsRequired = false)]
    public bool? TemporaryOwner { get; set; }

    /// <summary>
    /// Instance Version
    /// </summary>
    [ProtoMember(18, IsRequired = false)]
    public string BaseServerVersion { get; set; }

    /// <summary>
    /// Folder has one or more sub folders
    /// </summary>
    [ProtoMember(19, IsRequired = false)]
    public bool HasSubFolders { get; set; }

    /// <summary>
    /// List of properties of a given doc, usually from Windows Index, but is also header data...
    /// </summary>
    [ProtoMember(20, IsRequired = false)]
    public Dictionary<FolderFileProperty, string> Properties { get; set; }
  }
}
