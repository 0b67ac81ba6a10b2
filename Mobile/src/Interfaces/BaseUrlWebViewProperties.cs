/*
 * Property-name strings for the base-URL web view: load-finished callback, source and background
 * colour.
 */
namespace Mobile.Interfaces
{
    static class BaseUrlWebViewProperties
    {
        internal const string OnFinishedLoadingProperty = "OnFinishedLoading";
        internal const string SourceProperty = "Source";
        internal const string BackgroundColorProperty = "BackgroundColor";
    }
}
