namespace Clarity.Models
{
    /// <summary>
    /// The app's listing in the store.
    /// </summary>
    public class AppStoreInfo
    {
        public string Version { get; set; }

        public string ReleaseNotes { get; set; }
    }
}
