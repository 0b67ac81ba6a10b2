/*
 * Offers a three-row picker of share permission levels and converts between the selected row and a
 * StorageAccessPermissions flag combination, with each level adding one flag to the level before
 * it. Callers read and write SelectedPermissions rather than SelectedIndex.
 */
using SharedClasses;
using SharedClasses.Defines;
using SharedClasses.Properties;
using Xamarin.Forms;
using Mobile.Interfaces;
using Mobile.MobileDependencyServices;

namespace Mobile.Controls
{
    class SharePermissionsPicker : BasePicker
    {
        public SharePermissionsPicker()
        {
            var metrics = DependencyResolver.Resolver.Resolve<IMetrics>();

            Title = TranslationGetter.Get("Permissions");
            BackgroundColor = Color.White;
            HeightRequest = metrics.ButtonHeight;
            VerticalOptions = LayoutOptions.Fill;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            Items.Add(TranslationGetter.Get("Read"));
            Items.Add(TranslationGetter.Get("Modify"));
            Items.Add(TranslationGetter.Get("Modify, Share"));
            // Starts on the read-only row, so a fresh picker reports SA_PERM_READ.
            SelectedIndex = 0;
        }

        /// <summary>
        /// Maps rows 0, 1 and 2 to read, read plus modify, and read plus modify plus share.
        /// </summary>
        internal StorageAccessPermissions SelectedPermissions
        {
            get
            {
                switch(SelectedIndex)
                {
                    // Any index outside 0 to 2, such as -1 when nothing is selected, reads as
                    // read-only.
                    default:
                    case 0:
                        return StorageAccessPermissions.SA_PERM_READ;
                    case 1:
                        return StorageAccessPermissions.SA_PERM_READ | StorageAccessPermissions.SA_PERM_MODIFY;
                    case 2:
                        return StorageAccessPermissions.SA_PERM_READ | StorageAccessPermissions.SA_PERM_MODIFY | StorageAccessPermissions.SA_PERM_SHARE;
                }
            }
            set
            {
                switch(value)
                {
                    // A combination that matches none of the three rows, for example
                    // SA_PERM_MODIFY without SA_PERM_READ, selects the read-only row.
                    default:
                    case StorageAccessPermissions.SA_PERM_READ:
                        SelectedIndex = 0;
                        break;
                    case (StorageAccessPermissions.SA_PERM_READ | StorageAccessPermissions.SA_PERM_MODIFY):
                        SelectedIndex = 1;
                        break;
                    case (StorageAccessPermissions.SA_PERM_READ | StorageAccessPermissions.SA_PERM_MODIFY | StorageAccessPermissions.SA_PERM_SHARE):
                        SelectedIndex = 2;
                        break;
                }
            }
        }
    }
}
