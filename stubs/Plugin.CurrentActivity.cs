// Stand-in for Plugin.CurrentActivity, an Android-only library: it hands out the stand-in device's
// application context.
using Android.Content;

namespace Plugin.CurrentActivity
{
    public sealed class CrossCurrentActivity
    {
        public static CrossCurrentActivity Current { get; } = new CrossCurrentActivity();

        public Context AppContext => Android.App.Application.Context;
    }
}
