using System;
using System.Threading.Tasks;
using Android.App;
using Android.Runtime;
using Android.Content;
using Newtonsoft.Json;
using Clarity.Entities;
using Clarity.Employee.Shell;
using Clarity.Interfaces.TransactionalShell;
using Clarity.Services.AppBrandsService;
using Clarity.Services.Navigation;
using Clarity.AppBrands;

namespace Clarity.Droid
{
    [Application]
    public class MainApplication : Base.Droid.BaseMainApplication
    {
        /// <summary>
        /// Runs before any MainApplication instance exists, so the employee brand is set before the
        /// base constructor or app startup.
        /// </summary>
        static MainApplication()
        {
            AppBrandsService.Instance.Initialize(AppBrandTypes.Employee);
        }

        public MainApplication(IntPtr handle, JniHandleOwnership transer)
          : base(handle, transer)
        {
        }

        public override void StartActivity(Intent intent)
        {
            base.StartActivity(intent);

            // The tasks below are not awaited: StartActivity returns at once and navigation
            // happens later. Other or null actions do nothing.
            switch (intent?.Action)
            {
                case "PendingShiftsWidget.OpenShiftDetailsAction":
                    TryToOpenPendingShiftDetailsAsync(intent);
                    break;
                case "PendingShiftsWidget.OpenPendingShiftsAction":
                    TryToOpenPendingShiftsAsync();
                    break;
                default:
                    return;
            }
        }

        static async Task TryToOpenPendingShiftsAsync()
        {
            IEmployeeTransactionalShell? s = await WaitForEmployeeAppToOpenAsync();
            if (s != null) await s.GoToPendingShiftsAsync();
        }

        static async Task TryToOpenPendingShiftDetailsAsync(Intent intent)
        {
            (bool success, ShiftV2? shift) = GetShiftPendingDetailsCachedData(intent);
            if (!success) return;

            IEmployeeTransactionalShell? s = await WaitForEmployeeAppToOpenAsync();
            if (s != null) await s.GoToPendingShiftDetailsAsync(shift!);
        }

        /// <summary>
        /// Returns null when no EmployeeShell is set within the 5000 wait, so callers must check
        /// for null.
        /// </summary>
        static async Task<IEmployeeTransactionalShell> WaitForEmployeeAppToOpenAsync()
        {
            IEmployeeTransactionalShell? s = await NavigationService.Instance.CheckIfShellSetAsync<EmployeeShell>(5000);
            if (s != null) return s;

            return null!;
        }

        /// <summary>
        /// Success is true only with a non-null shift. A missing extra, malformed JSON or a JSON
        /// null all give (false, null), which makes the later shift! valid.
        /// </summary>
        internal static (bool, ShiftV2?) GetShiftPendingDetailsCachedData(Intent intent)
        {
            string? jsonProjected = intent.GetStringExtra("PendingShiftsWidget.Shift");
            if (jsonProjected is null) return (false, null);

            ShiftV2? projected = default;
            try { projected = JsonConvert.DeserializeObject<ShiftV2>(jsonProjected); }
            catch { projected = null; }

            if (projected is not null) return (true, projected);

            return (false, null);
        }
    }
}
