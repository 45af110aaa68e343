using Clarity.AppBrands;
using Clarity.Employee.Shell;
using Clarity.Services.AppBrandsService;
using Xamarin.Forms;

namespace Clarity
{
    /// <summary>
    /// The app: its main page is the shell of the brand the app was started as.
    /// </summary>
    public class App : Application
    {
        public App()
        {
            if (AppBrandsService.Instance.AppBrandType == AppBrandTypes.Employee)
            {
                MainPage = new EmployeeShell();
            }
        }
    }
}
