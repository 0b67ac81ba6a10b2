/*
 * Property-name string for an email list item's address.
 */
namespace Mobile.Interfaces
{
    static class EmailListItemProperties
    {
        internal const string EmailProperty = "Email";
    }
}
