/*
 * Property-name string for whether the email input list holds a valid entry.
 */
namespace Mobile.Interfaces
{
    static class EmailsInputListViewProperties
    {
        internal const string HasValidEntryProperty = "HasValidEntry";
    }
}
