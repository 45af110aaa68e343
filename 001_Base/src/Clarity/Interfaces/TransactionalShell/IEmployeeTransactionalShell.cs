using System.Threading.Tasks;
using Clarity.Entities;

namespace Clarity.Interfaces.TransactionalShell
{
    /// <summary>
    /// The employee shell's navigation that other parts of the app start.
    /// </summary>
    public interface IEmployeeTransactionalShell
    {
        Task GoToPendingShiftsAsync();

        Task GoToPendingShiftDetailsAsync(ShiftV2 shift);
    }
}
