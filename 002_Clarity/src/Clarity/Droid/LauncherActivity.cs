using Android.App;
using Android.Content;
using Android.OS;

namespace Clarity.Droid
{
    /// <summary>
    /// The app's entry in the launcher: it starts MainActivity.
    /// </summary>
    [Activity(MainLauncher = true, Theme = "@style/MyTheme")]
    public class LauncherActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            StartActivity(new Intent(this, typeof(MainActivity)));
        }
    }
}
