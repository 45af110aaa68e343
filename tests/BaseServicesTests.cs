using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Clarity.Services.Abstractions;
using Clarity.Services.DependencyServices;
using Clarity.Services.DependencyServices.AppStoreService;
using Clarity.Services.Entities;
using ClarityExample;
using SkiaSharp;
using Stubs;
using Xamarin.Forms;
using Xunit;

namespace Tests
{
    public class BaseServicesTests
    {
        const string PackageName = "com.clarity.employee";

        /// <summary>
        /// The server is static, so every test in the class shares it. It knows only this package,
        /// whose HTML notes should come back as "Shifts &amp; breaks\nFaster\nsign-in": the entity
        /// is decoded, and the closing paragraph and the line break each become a newline.
        /// </summary>
        static readonly StoreServer Store = new StoreServer(new Dictionary<string, (string, string)>
        {
            [PackageName] = ("2.14.1", "<p>Shifts &amp; breaks</p>Faster<br/>sign-in")
        });

        /// <summary>
        /// xUnit builds a new instance for each test, so each test saves into its own empty folder,
        /// and no file from one test is seen in another.
        /// </summary>
        readonly string storage = Directory.CreateTempSubdirectory().FullName;

        public BaseServicesTests()
        {
            System.Environment.SetEnvironmentVariable("STORE_URL", Store.Url);
            Android.OS.Environment.ExternalStorageDirectory = new Java.IO.File(storage);
            SetAndroid(BuildVersionCodes.Tiramisu, "13");
            // Clearing comes after the start, so any activities or intents left by start-up are
            // dropped as well.
            ClarityHost.Start();
            Android.App.Application.Context.PackageManager.InstalledActivities.Clear();
            Context.StartedIntents.Clear();
        }

        /// <summary>
        /// Both values are set together because DeviceInfo.Version is read from the release string.
        /// A bare "13" fails Version.TryParse and falls back to the integer parse, giving 13.0.
        /// </summary>
        static void SetAndroid(BuildVersionCodes sdk, string release)
        {
            Build.VERSION.SdkInt = sdk;
            Build.VERSION.Release = release;
        }

        /// <summary>
        /// The action defaults to ActionView. The data is what the tests use to describe what an
        /// app handles: the scheme "market" or "http", or the extension ".pdf".
        /// </summary>
        static void Install(string package, string data, string action = Intent.ActionView) =>
            Android.App.Application.Context.PackageManager.InstalledActivities.Add(new ResolveInfo { Action = action, Data = data, Package = package });

        /// <summary>
        /// Only the dimensions matter to the resize tests; the pixels are left blank.
        /// </summary>
        static byte[] Png(int width, int height)
        {
            using var bitmap = new SKBitmap(width, height);
            return bitmap.Encode(SKEncodedImageFormat.Png, 100).ToArray();
        }

        [Fact]
        public async Task AppStoreGivesTheVersionAndPlainReleaseNotesOfTheAppsPage()
        {
            var response = await DependencyService.Get<IAppStoreService>().GetInfoAsync();

            Assert.Equal(ClassicResponseStatuses.Successful, response.Status);
            Assert.Equal("2.14.1", response.Result.Version);
            Assert.Equal("Shifts & breaks\nFaster\nsign-in", response.Result.ReleaseNotes);
        }

        [Fact]
        public async Task AnUnknownPackageGivesTheReasonAndIsTrackedWithItsProperties()
        {
            // The store answers Not Found for a package it does not know. Console.Error is
            // captured to check the tracked error, and it is restored in finally so that a failing
            // assertion cannot leave later output going into this writer.
            Context.AppPackageName = "com.unknown";
            var log = new StringWriter();
            var error = Console.Error;
            Console.SetError(log);
            try
            {
                var response = await DependencyService.Get<IAppStoreService>().GetInfoAsync();

                Assert.Equal(ClassicResponseStatuses.Exception, response.Status);
                Assert.Equal("Not Found", response.ErrorMessage);
            }
            finally
            {
                Console.SetError(error);
            }

            Assert.Contains("Not Found", log.ToString());
            // The tracked error carries the requested URL as a property, built from STORE_URL and
            // the package id.
            Assert.Contains($"url: {Store.Url}/store/apps/details?id=com.unknown", log.ToString());
        }

        [Fact]
        public async Task OpenAppInStoreStartsTheStoreApp()
        {
            // With both the store app and a browser installed, the store app must win: the intent
            // goes to its package with the market scheme. NewTask is needed because an activity is
            // started from the application context rather than from an activity.
            Install("com.android.vending", "market");
            Install("com.browser", "http");

            await DependencyService.Get<IAppStoreService>().OpenAppInStoreAsync();

            var intent = Assert.Single(Context.StartedIntents);
            Assert.Equal($"market://details?id={PackageName}", intent.Data.ToString());
            Assert.Equal("com.android.vending", intent.Package);
            Assert.Equal(ActivityFlags.NewTask, intent.Flags);
        }

        [Fact]
        public async Task OpenAppInStoreFallsBackToTheWebListingWithoutTheStoreApp()
        {
            // Without the store app, the listing opens as a web URL on the same STORE_URL host.
            Install("com.browser", "http");

            await DependencyService.Get<IAppStoreService>().OpenAppInStoreAsync();

            var intent = Assert.Single(Context.StartedIntents);
            Assert.Equal($"{Store.Url}/store/apps/details?id={PackageName}", intent.Data.ToString());
        }

        [Fact]
        public async Task SaveFileWritesUnderDocumentsAndScansIt()
        {
            var response = await DependencyService.Get<IFileSystemService>().SaveFileAsync("shifts.pdf", new byte[] { 1, 2 }, false);

            // Files are written to the Documents folder under external storage, and the media
            // scanner is handed the full path.
            var path = Path.Combine(storage, "Documents", "shifts.pdf");
            Assert.Equal("shifts.pdf", response.Result);
            Assert.Equal(new byte[] { 1, 2 }, File.ReadAllBytes(path));
            Assert.Contains(path, Android.Media.MediaScannerConnection.ScannedPaths);
        }

        [Fact]
        public async Task SavedFilesExistAndReadBack()
        {
            var fileSystem = DependencyService.Get<IFileSystemService>();
            await fileSystem.SaveFileAsync("report.pdf", new byte[] { 7 }, false);

            // FileExists takes only a name and looks in Documents, while ReadAllBytesAsync takes
            // the full path.
            Assert.True(fileSystem.FileExists("report.pdf").Result);
            Assert.False(fileSystem.FileExists("other.pdf").Result);
            var read = await fileSystem.ReadAllBytesAsync(Path.Combine(storage, "Documents", "report.pdf"));
            Assert.Equal(new byte[] { 7 }, read.Result);
        }

        [Fact]
        public async Task ATakenNameGetsAPostfixOnlyWhenAsked()
        {
            var fileSystem = DependencyService.Get<IFileSystemService>();
            await fileSystem.SaveFileAsync("a.pdf", new byte[] { 1 }, true);

            // When "a.pdf" is taken, asking for a postfix gives "a (1).pdf" and then "a (2).pdf".
            // Without a postfix the name is kept and the file is overwritten, which is why its
            // contents end up as 4.
            Assert.Equal("a (1).pdf", (await fileSystem.SaveFileAsync("a.pdf", new byte[] { 2 }, true)).Result);
            Assert.Equal("a (2).pdf", (await fileSystem.SaveFileAsync("a.pdf", new byte[] { 3 }, true)).Result);
            Assert.Equal("a.pdf", (await fileSystem.SaveFileAsync("a.pdf", new byte[] { 4 }, false)).Result);
            Assert.Equal(new byte[] { 4 }, File.ReadAllBytes(Path.Combine(storage, "Documents", "a.pdf")));
        }

        [Fact]
        public async Task ABlankNameIsNotSaved()
        {
            // A name of only whitespace is refused even when a postfix is allowed.
            var response = await DependencyService.Get<IFileSystemService>().SaveFileAsync(" ", new byte[] { 1 }, true);

            Assert.Equal(ClassicResponseStatuses.Exception, response.Status);
        }

        [Theory]
        [InlineData(BuildVersionCodes.S, "12")]
        [InlineData(BuildVersionCodes.Tiramisu, "13")]
        public void APdfOpensOnlyWithAViewingApp(BuildVersionCodes sdk, string release)
        {
            // Both Android 12 (S) and 13 (Tiramisu) must give the same result. No a.pdf is saved
            // first, so the check depends only on the name and on whether a viewer is installed.
            SetAndroid(sdk, release);
            var fileSystem = DependencyService.Get<IFileSystemService>();

            var withoutViewer = fileSystem.CheckPdfOpenAbility("a.pdf");
            Install("com.viewer", ".pdf");
            var withViewer = fileSystem.CheckPdfOpenAbility("a.pdf");

            Assert.Equal(ClassicResponseStatuses.Exception, withoutViewer.Status);
            Assert.Equal("You don't have an app that can open this file (.pdf).", withoutViewer.ErrorMessage);
            Assert.Equal(ClassicResponseStatuses.Successful, withViewer.Status);
            Assert.Equal(Path.Combine(storage, "Documents", "a.pdf"), withViewer.Result);
        }

        /// <summary>
        /// The image is scaled by the smaller of 800/width and 800/height. For 3000×4000 that is
        /// min(0.267, 0.2) = 0.2, giving 600×800. For 4000×2000 it is min(0.2, 0.4) = 0.2, giving
        /// 800×400. An 800×600 image already fits and keeps its size.
        /// </summary>
        [Theory]
        [InlineData(3000, 4000, 600, 800)]
        [InlineData(4000, 2000, 800, 400)]
        [InlineData(800, 600, 800, 600)]
        public void ImagesAreScaledToFitKeepingTheirAspect(int width, int height, int expectedWidth, int expectedHeight)
        {
            var resized = DependencyService.Get<IImageResizerService>().ResizeImage(Png(width, height), 800, 800);

            using var bitmap = SKBitmap.Decode(resized);
            Assert.Equal((expectedWidth, expectedHeight), (bitmap.Width, bitmap.Height));
        }

        [Fact]
        public void BytesThatAreNoImageGiveAnEmptyArray()
        {
            // Input that does not decode as an image gives an empty array, not null and not an
            // exception.
            Assert.Empty(DependencyService.Get<IImageResizerService>().ResizeImage(new byte[] { 1, 2, 3 }, 800, 800));
        }
    }
}
