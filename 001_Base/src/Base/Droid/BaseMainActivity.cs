using Android.OS;
using Clarity;
using Xamarin.CommunityToolkit.Initializer;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Base.Droid
{
    /// <summary>
    /// The activity every brand's app shows its Xamarin.Forms app in.
    /// </summary>
    public class BaseMainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            Forms.Init(this, bundle);
            new XCTInitCaller().CallInit();
            LoadApplication(new App());
        }
    }
}
