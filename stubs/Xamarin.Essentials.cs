// Stand-in for Xamarin.Essentials on Android: the package served here is only a reference build that
// throws on plain .NET. It reads the stand-in device of Android.cs.
using System;
using Android.Content;

namespace Xamarin.Essentials
{
    public static class DeviceInfo
    {
        /// <summary>The device's Android release, such as 13 or 12.1.</summary>
        public static Version Version =>
            Version.TryParse(Android.OS.Build.VERSION.Release, out var version) ? version : new Version(int.Parse(Android.OS.Build.VERSION.Release), 0);
    }

    public static class Platform
    {
        public static Context AppContext => Android.App.Application.Context;
    }
}
