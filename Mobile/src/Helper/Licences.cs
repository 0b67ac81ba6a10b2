/*
 * The licences of the libraries the app ships, as the HTML the About page shows.
 */
namespace Mobile.Helper
{
    internal static class Licences
    {
        internal const string LicencesHtml =
            "<html><body>" +
            "<h3>Xamarin.Forms</h3><p>MIT License</p>" +
            "<h3>Newtonsoft.Json</h3><p>MIT License</p>" +
            "<h3>protobuf-net</h3><p>Apache License 2.0</p>" +
            "<h3>Microsoft.Data.Sqlite</h3><p>MIT License</p>" +
            "<h3>SQLitePCLRaw</h3><p>Apache License 2.0</p>" +
            "<h3>ServiceStack.Interfaces</h3><p>ServiceStack licence terms</p>" +
            "</body></html>";
    }
}
