/*
 * Lists the brands the app can run as; Employee is the only one.
 */
namespace Clarity.AppBrands
{
    public enum AppBrandTypes
    {
        Employee
    }
}
