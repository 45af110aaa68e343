using Clarity.AppBrands;

namespace Clarity.Services.AppBrandsService
{
    /// <summary>
    /// Holds the brand the app runs as.
    /// </summary>
    public sealed class AppBrandsService
    {
        public static AppBrandsService Instance { get; } = new AppBrandsService();

        public AppBrandTypes AppBrandType { get; private set; }

        public void Initialize(AppBrandTypes appBrandType) => AppBrandType = appBrandType;
    }
}
