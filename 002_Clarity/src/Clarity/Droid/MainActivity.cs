/*
 * Android entry activity that sets the Forms tab bar and toolbar layouts, then hands creation to
 * the shared base activity. It handles the listed configuration changes itself and runs as a
 * single task.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Clarity;
using Xamarin.Forms.Platform.Android;

namespace Clarity.Droid
{
    [Activity(Icon = "@drawable/AppIcon", MainLauncher = false, Exported = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden, LaunchMode = LaunchMode.SingleTask, Theme = "@style/MyTheme")]
    [IntentFilter(new[] { "ACTION_XE_APP_ACTION" }, Categories = new[] { "android.intent.category.DEFAULT" })]
    public class MainActivity : Base.Droid.BaseMainActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            // These are assigned before base.OnCreate so that they are already in place when
            // creation runs.
            FormsAppCompatActivity.TabLayoutResource = Resource.Layout.Tabbar;
            FormsAppCompatActivity.ToolbarResource = Resource.Layout.Toolbar;

            base.OnCreate(bundle);
        }
    }
}
