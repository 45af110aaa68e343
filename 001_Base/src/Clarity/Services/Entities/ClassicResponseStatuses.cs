/*
 * Status of a ClassicServiceResponse: Successful, or Exception on failure.
 */
namespace Clarity.Services.Entities
{
    public enum ClassicResponseStatuses
    {
        Successful,
        Exception
    }
}
