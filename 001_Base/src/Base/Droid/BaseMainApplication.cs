using System;
using Android.Runtime;
using Base.Droid.Services;
using Clarity.Services.Abstractions;
using Clarity.Services.DependencyServices;
using Clarity.Services.DependencyServices.AppStoreService;
using Xamarin.Forms;

namespace Base.Droid
{
    /// <summary>
    /// The application every brand's app derives from: it hands the platform services to the shared
    /// code through Xamarin.Forms' DependencyService.
    /// </summary>
    public class BaseMainApplication : Android.App.Application
    {
        public BaseMainApplication(IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();

            DependencyService.Register<IAppStoreService, AppStoreService>();
            DependencyService.Register<IFileSystemService, FileSystemService>();
            DependencyService.Register<IImageResizerService, ImageResizerService>();
        }
    }
}
