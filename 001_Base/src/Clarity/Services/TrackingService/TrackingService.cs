using System;
using System.Collections.Generic;

namespace Clarity.Services.TrackingService
{
    /// <summary>
    /// Records the app's failures in its log.
    /// </summary>
    public sealed class TrackingService
    {
        public static TrackingService Instance { get; } = new TrackingService();

        /// <summary>
        /// Writes the error and each of its properties to the app's log.
        /// </summary>
        public void TrackError(Exception exception, Dictionary<string, string> properties = null)
        {
            Console.Error.WriteLine($"Error: {exception}");
            foreach (var property in properties ?? new Dictionary<string, string>())
            {
                Console.Error.WriteLine($"  {property.Key}: {property.Value}");
            }
        }
    }
}
