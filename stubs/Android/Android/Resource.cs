// Stands in for Android's framework resource ids (android.R) and android.Manifest, with their real values.
namespace Android
{
    public sealed partial class Resource
    {
        public sealed class Attribute { public const int ProgressBarStyleHorizontal = 16842872; }
        public sealed class Dimension { public const int NotificationLargeIconWidth = 17104901, NotificationLargeIconHeight = 17104902; }
        public sealed class Id { public const int Content = 16908290, Message = 16908299, Button1 = 16908313, Button2 = 16908314, Button3 = 16908315; }
    }

    public sealed partial class Manifest { }
}
