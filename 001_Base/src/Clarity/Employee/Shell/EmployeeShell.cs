using System.Threading.Tasks;
using Clarity.Entities;
using Clarity.Interfaces.TransactionalShell;
using Xamarin.Forms;

namespace Clarity.Employee.Shell
{
    /// <summary>
    /// The employee app's shell: its home and pending shifts sections, and the details of a shift.
    /// </summary>
    public class EmployeeShell : Xamarin.Forms.Shell, IEmployeeTransactionalShell
    {
        public const string PendingShiftsRoute = "pendingshifts";

        public EmployeeShell()
        {
            Items.Add(new ShellContent { Title = "Home", Route = "home", Content = new ContentPage { Title = "Home" } });
            Items.Add(new ShellContent { Title = "Pending shifts", Route = PendingShiftsRoute, Content = new ContentPage { Title = "Pending shifts" } });
        }

        public Task GoToPendingShiftsAsync() => GoToAsync($"//{PendingShiftsRoute}");

        /// <summary>
        /// Shows the shift's details over the pending shifts, in place of any details shown before.
        /// </summary>
        public async Task GoToPendingShiftDetailsAsync(ShiftV2 shift)
        {
            await GoToPendingShiftsAsync();

            var page = new ContentPage
            {
                Title = "Shift details",
                BindingContext = shift,
                Content = new Label { Text = $"Shift {shift.Id}: {shift.Start:g} - {shift.End:g}" }
            };
            await Navigation.PushAsync(page);
        }
    }
}
