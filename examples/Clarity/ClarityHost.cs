using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Runtime;
using Clarity.Droid;

namespace ClarityExample
{
    /// <summary>
    /// Android's part of starting the app on the stand-in device, and of delivering a widget's intent.
    /// </summary>
    public static class ClarityHost
    {
        /// <summary>
        /// Starts the app from its launcher activity, then delivers the intent with the given action
        /// (and shift JSON) to MainActivity when an action is given.
        /// </summary>
        public static Xamarin.Forms.Shell Start(string action = null, string shiftJson = null)
        {
            var manifest = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml"));
            Context.AppPackageName = manifest.Root.Attribute("package").Value;

            new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer).OnCreate();

            var launcher = typeof(MainApplication).Assembly.GetTypes().Single(type => type.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Application.Context.StartActivity(new Intent(Application.Context, launcher));

            if (action != null)
            {
                Deliver(action, shiftJson);
            }

            return (Xamarin.Forms.Shell)Xamarin.Forms.Application.Current.MainPage;
        }

        /// <summary>
        /// Delivers an intent with the action (and shift JSON) to MainActivity, as the pending shifts
        /// widget does.
        /// </summary>
        public static void Deliver(string action, string shiftJson)
        {
            var intent = new Intent(Application.Context, typeof(MainActivity)) { Action = action };
            if (shiftJson != null)
            {
                intent.PutExtra("PendingShiftsWidget.Shift", shiftJson);
            }

            Application.Context.StartActivity(intent);
        }
    }
}
