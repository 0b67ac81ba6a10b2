namespace Android.Widget { internal class TempPlaceholderXyz { } }
