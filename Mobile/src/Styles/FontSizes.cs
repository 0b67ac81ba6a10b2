/*
 * Fixed font sizes from 12 to 34, shared by every platform.
 */
namespace Mobile.Styles
{
    internal static class FontSizes
    {
        public const double Huge = 34;
        public const double VeryLarge = 20;
        public const double Large = 16;
        public const double Regular = 14;
        public const double Small = 12;
    }
}
