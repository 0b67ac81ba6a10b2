using System;
using System.IO;

/// <summary>
/// Constants that code outside SharedClasses reads as Defines.X; inside SharedClasses that name is
/// the namespace of the enums.
/// </summary>
public static class Defines
{
    /// <summary>
    /// The user that guest shares are stored under.
    /// </summary>
    public static readonly Guid User_Guest_ID = new Guid("00000000-0000-0000-0000-00000000000a");

    /// <summary>
    /// The instance ID that node paths into the cloud storage start with.
    /// </summary>
    public static readonly Guid AWS_STORAGE_InstanceID = new Guid("00000000-0000-0000-0000-00000000000b");

    /// <summary>
    /// The instance's database, in the app's data folder.
    /// </summary>
    public static string DBPath
    {
        get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "instance.db"); }
    }

    /// <summary>
    /// The favorites component's database, beside the instance's.
    /// </summary>
    public static string DBPathFavorites
    {
        get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "favorites.db"); }
    }
}
