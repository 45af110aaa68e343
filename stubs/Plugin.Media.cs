// Stand-in for Plugin.Media, an Android-only library: only its activity's part as the media scanner's
// listener, which has nothing to do once a file is indexed.
using Android.Media;

namespace Plugin.Media
{
    public class MediaPickerActivity : MediaScannerConnection.IOnScanCompletedListener
    {
        public void OnScanCompleted(string path, Android.Net.Uri uri)
        {
        }
    }
}
