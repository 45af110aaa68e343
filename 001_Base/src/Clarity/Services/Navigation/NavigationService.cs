using System.Threading.Tasks;
using Xamarin.Forms;

namespace Clarity.Services.Navigation
{
    public sealed class NavigationService
    {
        const int CheckInterval = 100;

        public static NavigationService Instance { get; } = new NavigationService();

        /// <summary>
        /// Gives the current application's main page as <typeparamref name="TShell"/> as soon as it is
        /// one, or null when it is not one within the given time.
        /// </summary>
        public async Task<TShell> CheckIfShellSetAsync<TShell>(int milliseconds) where TShell : Shell
        {
            for (var waited = 0; ; waited += CheckInterval)
            {
                if (Application.Current?.MainPage is TShell shell)
                {
                    return shell;
                }

                if (waited >= milliseconds)
                {
                    return null;
                }

                await Task.Delay(CheckInterval);
            }
        }
    }
}
