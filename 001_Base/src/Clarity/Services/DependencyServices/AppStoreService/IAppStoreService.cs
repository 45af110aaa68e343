/*
 * Gets the app's store listing in a ClassicServiceResponse, and opens the app in the store.
 */
using System.Threading.Tasks;
using Clarity.Models;
using Clarity.Services.Entities;

namespace Clarity.Services.DependencyServices.AppStoreService
{
    public interface IAppStoreService
    {
        Task<ClassicServiceResponse<AppStoreInfo>> GetInfoAsync();

        Task OpenAppInStoreAsync();
    }
}
