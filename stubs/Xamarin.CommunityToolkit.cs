// Stand-in for Xamarin.CommunityToolkit, which is not served here: its one-time initialization on Android.
namespace Xamarin.CommunityToolkit.Helpers
{
    public static class XCT
    {
        public static bool IsInitialized { get; private set; }

        public static void Init() => IsInitialized = true;
    }
}
