/*
 * Property-name strings for a file operation's state: error flag, progress, title, detail, percent
 * complete and running flag.
 */
using System;

namespace Mobile.Interfaces
{
    static class FileOperationStateProperties
    {
        internal const string HasErrorOccuredProperty = "HasErrorOccured";
        internal const string ProgressProperty = "Progress";
        internal const string TitleProperty = "Title";
        internal const string DetailProperty = "Detail";
        internal const string PercentCompleteProperty = "PercentComplete";
        internal const string IsRunningProperty = "IsRunning";
    }
}
