// Stands in for Android namespaces that the app imports but whose types it does not call; not Android.
namespace Java.Interop { internal class Placeholder { } }
namespace Java.Io { internal class Placeholder { } }
namespace Android.Text.Style { internal class Placeholder { } }
namespace Android.Locations { internal class Placeholder { } }
namespace Android.Media { internal class Placeholder { } }
namespace Android.Views.Animations { internal class Placeholder { } }
namespace Android.Support.V4.View { internal class Placeholder { } }
namespace Android.Gms.Common { internal class Placeholder { } }
