/*
 * Android application object for the employee brand. The static constructor selects that brand
 * before any instance exists. StartActivity checks each launched intent for two widget actions.
 * For either action it waits for the employee shell, then opens the pending shifts list or one
 * shift's details, which are read from JSON carried in the intent.
 */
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
        static MainApplication()
        {
            AppBrandsService.Instance.Initialize(AppBrandTypes.Employee);
        }

        public MainApplication(IntPtr handle, JniHandleOwnership transfer)
          : base(handle, transfer)
        {
        }

        public override void StartActivity(Intent intent)
        {
            base.StartActivity(intent);

            // A null intent gives a null action, which falls through to default and does nothing
            // further.
            switch (intent?.Action)
            {
                case "PendingShiftsWidget.OpenShiftDetailsAction":
                    // StartActivity returns void, so these tasks are not awaited and navigation
                    // finishes after this method returns.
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
            IEmployeeTransactionalShell? shell = await WaitForEmployeeAppToOpenAsync();
            if (shell != null) await shell.GoToPendingShiftsAsync();
        }

        static async Task TryToOpenPendingShiftDetailsAsync(Intent intent)
        {
            (bool success, ShiftV2? shift) = GetShiftPendingDetailsCachedData(intent);
            // A missing or unreadable shift stops here, before any wait on the shell.
            if (!success) return;

            IEmployeeTransactionalShell? shell = await WaitForEmployeeAppToOpenAsync();
            // shift is non-null here because success is true only when a shift was parsed.
            if (shell != null) await shell.GoToPendingShiftDetailsAsync(shift!);
        }

        static async Task<IEmployeeTransactionalShell> WaitForEmployeeAppToOpenAsync()
        {
            // Callers treat a null result as no shell and skip navigation.
            return await NavigationService.Instance.CheckIfShellSetAsync<EmployeeShell>(5000);
        }

        /// <summary>
        /// Returns (true, shift) only when the extra is present and deserializes to a non-null
        /// ShiftV2. A missing extra, a parse exception, or the JSON text "null" each give (false,
        /// null).
        /// </summary>
        internal static (bool, ShiftV2?) GetShiftPendingDetailsCachedData(Intent intent)
        {
            string? shiftJson = intent.GetStringExtra("PendingShiftsWidget.Shift");
            if (shiftJson is null) return (false, null);

            ShiftV2? shift = default;
            try { shift = JsonConvert.DeserializeObject<ShiftV2>(shiftJson); }
            catch { shift = null; }

            if (shift is not null) return (true, shift);

            return (false, null);
        }
    }
}
