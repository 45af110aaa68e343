// Stand-in for Android itself (Mono.Android): a small device that runs in this process. There is no
// Android workload or device on these machines; only the members the project calls are here, plus the
// device settings the host or a test sets (SDK level and release, external storage, installed
// activities) and what the device did for the host to read (started intents, scanned paths).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using SkiaSharp;

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer
    }

    public static class ResourceIdManager
    {
        /// <summary>The app's resource ids are final here: there are no library resources to renumber.</summary>
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.Content
{
    public class Context
    {
        static readonly PackageManager packageManager = new PackageManager();

        internal static readonly Dictionary<Type, Activity> RunningSingleTaskActivities = new Dictionary<Type, Activity>();

        /// <summary>The app's package name, which the host reads from the app's manifest.</summary>
        public static string AppPackageName { get; set; }

        /// <summary>Every intent an activity was started with, oldest first.</summary>
        public static List<Intent> StartedIntents { get; } = new List<Intent>();

        public string PackageName => AppPackageName;

        public PackageManager PackageManager => packageManager;

        /// <summary>
        /// Creates the intent's activity class and calls its OnCreate, reusing a running SingleTask
        /// one; an implicit intent goes to the first installed activity that matches it (only in
        /// <see cref="Intent.Package"/> when that is set).
        /// </summary>
        public virtual void StartActivity(Intent intent)
        {
            if (intent.Component != null)
            {
                StartedIntents.Add(intent);
                var singleTask = intent.Component.GetCustomAttribute<ActivityAttribute>()?.LaunchMode == LaunchMode.SingleTask;
                if (singleTask && RunningSingleTaskActivities.ContainsKey(intent.Component))
                {
                    return;
                }

                var activity = (Activity)Activator.CreateInstance(intent.Component);
                if (singleTask)
                {
                    RunningSingleTaskActivities[intent.Component] = activity;
                }

                activity.Create();
                return;
            }

            if (!packageManager.InstalledActivities.Any(activity => activity.Matches(intent)))
            {
                throw new ActivityNotFoundException($"No Activity found to handle {intent}");
            }

            StartedIntents.Add(intent);
        }
    }

    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";

        readonly Dictionary<string, string> extras = new Dictionary<string, string>();

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public Intent(Context packageContext, Type type) => Component = type;

        /// <summary>The activity class of an explicit intent.</summary>
        public Type Component { get; }

        public string Action { get; set; }

        public Android.Net.Uri Data { get; }

        public string Package { get; private set; }

        public ActivityFlags Flags { get; private set; }

        public Intent SetPackage(string packageName)
        {
            Package = packageName;
            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            extras[name] = value;
            return this;
        }

        public string GetStringExtra(string name) => extras.GetValueOrDefault(name);

        public override string ToString() => $"Intent {{ act={Action} dat={Data} pkg={Package} }}";
    }

    [Flags]
    public enum ActivityFlags
    {
        NewTask = 0x10000000
    }

    public class ActivityNotFoundException : Exception
    {
        public ActivityNotFoundException(string message) : base(message)
        {
        }
    }
}

namespace Android.Content.PM
{
    public enum PackageInfoFlags
    {
        MatchDefaultOnly = 0x10000
    }

    [Flags]
    public enum ConfigChanges
    {
        Keyboard = 0x10,
        KeyboardHidden = 0x20,
        Orientation = 0x80,
        ScreenLayout = 0x100,
        UiMode = 0x200,
        ScreenSize = 0x400,
        SmallestScreenSize = 0x800
    }

    public enum LaunchMode
    {
        Multiple,
        SingleTop,
        SingleTask
    }

    public class PackageManager
    {
        /// <summary>The activities installed on the device.</summary>
        public List<ResolveInfo> InstalledActivities { get; } = new List<ResolveInfo>();

        public IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags) =>
            InstalledActivities.Where(activity => activity.Matches(intent)).ToList();

        /// <summary>Added in Android 13: older devices have no such method.</summary>
        public IList<ResolveInfo> QueryIntentActivities(Intent intent, ResolveInfoFlags flags) =>
            Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.Tiramisu
                ? throw new MissingMethodException(nameof(PackageManager), nameof(QueryIntentActivities))
                : QueryIntentActivities(intent, (PackageInfoFlags)flags.Value);

        public sealed class ResolveInfoFlags
        {
            ResolveInfoFlags(long value) => Value = value;

            public long Value { get; }

            public static ResolveInfoFlags Of(long value) => new ResolveInfoFlags(value);
        }
    }

    /// <summary>An installed activity: the action it handles, the data it takes and its package.</summary>
    public class ResolveInfo
    {
        public string Action { get; set; }

        /// <summary>The URI scheme (such as https) or the file extension (such as .pdf) it opens.</summary>
        public string Data { get; set; }

        public string Package { get; set; }

        internal bool Matches(Intent intent) =>
            Action == intent.Action
            && (intent.Package == null || intent.Package == Package)
            && (intent.Data == null || Data == intent.Data.Scheme || Data == System.IO.Path.GetExtension(intent.Data.Path));
    }
}

namespace Android.App
{
    public class Application : Context
    {
        /// <summary>A new application is a new process: no activity of the old one is running.</summary>
        public Application(IntPtr javaReference, JniHandleOwnership transfer)
        {
            Context = this;
            RunningSingleTaskActivities.Clear();
        }

        public static Context Context { get; private set; }

        public virtual void OnCreate()
        {
        }
    }

    public class Activity : Context
    {
        internal void Create() => OnCreate(null);

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Icon { get; set; }

        public bool MainLauncher { get; set; }

        public bool Exported { get; set; }

        public ConfigChanges ConfigurationChanges { get; set; }

        public LaunchMode LaunchMode { get; set; }

        public string Theme { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
        }

        public string[] Categories { get; set; }
    }
}

namespace Android.Net
{
    public sealed class Uri
    {
        readonly string uriString;

        Uri(string uriString) => this.uriString = uriString;

        public string Scheme => new System.Uri(uriString).Scheme;

        public string Path => new System.Uri(uriString).AbsolutePath;

        public static Uri Parse(string uriString) => new Uri(uriString);

        public static Uri FromFile(Java.IO.File file) => new Uri("file://" + file.AbsolutePath);

        public override string ToString() => uriString;
    }
}

namespace Java.IO
{
    public class File
    {
        public File(string path) => AbsolutePath = System.IO.Path.GetFullPath(path);

        public string AbsolutePath { get; }
    }
}

namespace Android.OS
{
    public sealed class Bundle
    {
    }

    public enum BuildVersionCodes
    {
        Q = 29,
        S = 31,
        Tiramisu = 33
    }

    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.Tiramisu;

            public static string Release { get; set; } = "13";
        }
    }

    public static class Environment
    {
        public const string DirectoryDocuments = "Documents";

        /// <summary>The folder that stands for the device's external storage.</summary>
        public static Java.IO.File ExternalStorageDirectory { get; set; } = new Java.IO.File(Path.Combine(Path.GetTempPath(), "android-storage"));

        public static bool IsExternalStorageEmulated { get; set; } = true;

        public static Java.IO.File GetExternalStoragePublicDirectory(string type) =>
            ExternalStorageDirectory == null ? null : new Java.IO.File(Path.Combine(ExternalStorageDirectory.AbsolutePath, type));
    }
}

namespace Android.Media
{
    public static class MediaScannerConnection
    {
        /// <summary>Every path the media scanner was asked to index.</summary>
        public static List<string> ScannedPaths { get; } = new List<string>();

        public static void ScanFile(Context context, string[] paths, string[] mimeTypes, IOnScanCompletedListener callback)
        {
            foreach (var path in paths)
            {
                ScannedPaths.Add(path);
                callback?.OnScanCompleted(path, Android.Net.Uri.FromFile(new Java.IO.File(path)));
            }
        }

        public interface IOnScanCompletedListener
        {
            void OnScanCompleted(string path, Android.Net.Uri uri);
        }
    }
}

namespace Android.Graphics
{
    /// <summary>A bitmap held by SkiaSharp.</summary>
    public sealed class Bitmap
    {
        SKBitmap bitmap;

        internal Bitmap(SKBitmap bitmap) => this.bitmap = bitmap;

        public int Width => bitmap.Width;

        public int Height => bitmap.Height;

        /// <summary>As on a device, the source itself comes back when it already has the size.</summary>
        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter) =>
            dstWidth <= 0 || dstHeight <= 0
                ? throw new ArgumentException("width and height must be > 0")
                : dstWidth == src.Width && dstHeight == src.Height ? src
                : new Bitmap(src.bitmap.Resize(new SKImageInfo(dstWidth, dstHeight), new SKSamplingOptions(filter ? SKFilterMode.Linear : SKFilterMode.Nearest)));

        public bool Compress(CompressFormat format, int quality, Stream stream) => bitmap.Encode(stream, SKEncodedImageFormat.Png, quality);

        public void Recycle()
        {
            bitmap.Dispose();
            bitmap = null;
        }

        public enum CompressFormat
        {
            Png
        }
    }

    public static class BitmapFactory
    {
        /// <summary>Null when the bytes are no image.</summary>
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            using var codec = SKCodec.Create(new MemoryStream(data, offset, length));
            return codec == null ? null : new Bitmap(SKBitmap.Decode(codec));
        }
    }
}
