/*
 * Saves, checks and prepares files in one documents folder on the device. Every method except
 * ReadAllBytesAsync resolves that folder through GetRootPath, whose choice depends on the Android
 * version, and treats file names as relative to it. SaveFileAsync can add a numbered suffix to
 * avoid overwriting an existing file. It then probes with TryOpenFile for a name it may open,
 * writes the bytes and asks the media scanner to index the result. CheckPdfOpenAbility asks the
 * package manager whether any app can view a saved file, and all public methods report failures
 * through the response status instead of throwing.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Media;
using Android.OS;
using Clarity.Helpers;
using Clarity.Services.DependencyServices;
using Clarity.Services.Entities;
using Clarity.Services.TrackingService;
using Java.IO;
using Plugin.Media;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using File = System.IO.File;

namespace Base.Droid.Services
{
    public sealed class FileSystemService : IFileSystemService
    {
        /// <summary>
        /// Reads the path exactly as given, without the documents folder; errors come back as
        /// Exception status with the message and are not tracked.
        /// </summary>
        public async Task<ClassicServiceResponse<byte[]>> ReadAllBytesAsync(string path)
        {
            try
            {
                var data = await File.ReadAllBytesAsync(path);

                return new ClassicServiceResponse<byte[]>(ClassicResponseStatuses.Successful)
                {
                    Result = data
                };
            }
            catch (Exception exc)
            {
                return new ClassicServiceResponse<byte[]>(ClassicResponseStatuses.Exception)
                {
                    ErrorMessage = exc.Message
                };
            }
        }

        public async Task<ClassicServiceResponse<string>> SaveFileAsync(string filename, byte[] data, bool isPostfixNeeded)
        {
            try
            {
                var rootFilePath = GetRootPath();

                // A missing folder or blank name returns Exception status with no error message
                // and no tracking.
                if (string.IsNullOrWhiteSpace(rootFilePath) || string.IsNullOrWhiteSpace(filename))
                {
                    return new ClassicServiceResponse<string>(ClassicResponseStatuses.Exception);
                }

                if (!Directory.Exists(rootFilePath))
                {
                    Directory.CreateDirectory(rootFilePath);
                }

                if (isPostfixNeeded)
                {
                    // FileExists is synchronous; .Result here is the response's bool, which is
                    // also false when the check itself failed.
                    if (FileExists(filename).Result)
                    {
                        // Example: if report.pdf exists, the name becomes report (1).pdf, or
                        // report (2).pdf when that is taken too.
                        filename = GetUniqueFileName(filename);
                    }
                }

                // TryOpenFile may switch to a numbered name when the current one is refused, and
                // it leaves an empty file under the name it returns. A null from it, caused by a
                // missing folder or another error, keeps the current name.
                filename = TryOpenFile(filename) ?? filename;
                var fileToSave = Path.Combine(rootFilePath, filename);

                var fileInfo = new FileInfo(fileToSave);
                // FileMode.Create truncates the file TryOpenFile may have just created, so the
                // stored content is exactly data.
                await using (FileStream outputStream = fileInfo.Open(FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite))
                {
                    await outputStream.WriteAsync(data);
                    outputStream.Close();
                }

                // Asks the media scanner to index the new file; the MediaPickerActivity instance
                // is passed as the scan-completed callback.
                MediaScannerConnection.ScanFile(
                Plugin.CurrentActivity.CrossCurrentActivity.Current.AppContext,
                new string[] { fileToSave },
                null,
                new MediaPickerActivity());

                // The result is the possibly renamed file name, not the full path.
                return new ClassicServiceResponse<string>(ClassicResponseStatuses.Successful)
                {
                    Result = filename
                };
            }
            catch (Exception exc)
            {
                TrackingService.Instance.TrackError(exc);
                return new ClassicServiceResponse<string>(ClassicResponseStatuses.Exception)
                {
                    ErrorMessage = exc.Message
                };
            }
        }

        /// <summary>
        /// Combines the folder with the name. A null folder counts as not existing, and an
        /// exception returns Exception status with Result false.
        /// </summary>
        public ClassicServiceResponse<bool> FileExists(string filename)
        {
            try
            {
                var rootFilePath = GetRootPath();

                return new ClassicServiceResponse<bool>(ClassicResponseStatuses.Successful)
                {
                    Result = rootFilePath != null && File.Exists(Path.Combine(rootFilePath, filename))
                };
            }
            catch (Exception exc)
            {
                return new ClassicServiceResponse<bool>(ClassicResponseStatuses.Exception)
                {
                    ErrorMessage = exc.Message,
                    Result = false
                };
            }
        }

        /// <summary>
        /// Checks only that some activity resolves a view intent for the file's file: URI; the code
        /// does not check that the file exists or is a PDF.
        /// </summary>
        public ClassicServiceResponse<string> CheckPdfOpenAbility(string fileName)
        {
            string rootFilePath = null;
            var isAnyAvailableApp = false;

            try
            {
                rootFilePath = GetRootPath();

                if (string.IsNullOrWhiteSpace(rootFilePath))
                {
                    // Thrown so the catch tracks it; its message then becomes the returned error
                    // message.
                    throw new ArgumentNullException();
                }

                var targetFile = Path.Combine(rootFilePath, fileName);
                var targetUri = Android.Net.Uri.FromFile(new Java.IO.File(targetFile));

                var targetFileIntent = new Intent(Intent.ActionView, targetUri);

                // Android 13 and later call the ResolveInfoFlags overload of
                // QueryIntentActivities, while older versions pass the int flags.
                if (DeviceInfo.Version.Major < 13)
                {
                    isAnyAvailableApp = Platform.AppContext.PackageManager != null && Platform.AppContext.PackageManager.QueryIntentActivities(targetFileIntent, PackageInfoFlags.MatchDefaultOnly).Any();
                }
                else
                {
                    isAnyAvailableApp = Platform.AppContext.PackageManager != null && Platform.AppContext.PackageManager.QueryIntentActivities(targetFileIntent, PackageManager.ResolveInfoFlags.Of((long)PackageInfoFlags.MatchDefaultOnly)).Any();
                }

                if (!isAnyAvailableApp)
                {
                    // Having no handler is reported as Exception status with a readable message,
                    // but it is not tracked.
                    return new ClassicServiceResponse<string>(ClassicResponseStatuses.Exception)
                    {
                        ErrorMessage = "You don't have an app that can open this file (.pdf)."
                    };
                }

                // Success carries the full path of the file for the caller to open.
                return new ClassicServiceResponse<string>(ClassicResponseStatuses.Successful)
                {
                    Result = targetFile
                };
            }
            catch (Exception exc)
            {
                TrackingService.Instance.TrackError(exc, new Dictionary<string, string>
                {
                    { nameof(rootFilePath), rootFilePath ?? "null" },
                    { nameof(isAnyAvailableApp), isAnyAvailableApp.ToString() }
                });

                return new ClassicServiceResponse<string>(ClassicResponseStatuses.Exception)
                {
                    ErrorMessage = exc.Message ?? "Something went wrong.\nPlease try again later."
                };
            }
        }

        /// <summary>
        /// The suffix is always built from the original name, so names run report (1).pdf, report
        /// (2).pdf and never report (1) (2).pdf. The loop stops at the first name FileExists
        /// reports false for, which includes a name whose check failed.
        /// </summary>
        private string GetUniqueFileName(string fileName)
        {
            var uniqueFileName = fileName;
            var postfix = 1;

            while (FileExists(uniqueFileName).Result)
            {
                uniqueFileName = $"{Path.GetFileNameWithoutExtension(fileName)} ({postfix++}){Path.GetExtension(fileName)}";
            }

            return uniqueFileName;
        }

        /// <summary>
        /// Returns the first name, starting from the original, that can be opened or created in the
        /// documents folder, leaving an empty file there as a side effect. Each
        /// UnauthorizedAccessException moves on to the next numbered name, e.g. scan.pdf then scan
        /// (1).pdf. Any other exception is tracked and returns null, as does a missing folder.
        /// </summary>
        private static string TryOpenFile(string originalFileName)
        {
            var resultFileName = originalFileName;
            var postfix = 1;
            var success = false;
            var rootFilePath = GetRootPath();

            if (rootFilePath == null)
            {
                return null;
            }

            while (!success)
            {
                var name = Path.Combine(rootFilePath, resultFileName);

                try
                {
                    FileStream fileStream = new(name, FileMode.OpenOrCreate);
                    success = true;
                    fileStream.Close();
                }
                catch (UnauthorizedAccessException)
                {
                    resultFileName = $"{Path.GetFileNameWithoutExtension(originalFileName)} ({postfix++}){Path.GetExtension(originalFileName)}";
                }
                catch (Exception exc)
                {
                    TrackingService.Instance.TrackError(exc, new Dictionary<string, string>
                    {
                        { nameof(originalFileName), originalFileName },
                        { nameof(resultFileName), resultFileName },
                        { nameof(postfix), postfix.ToString() }
                    });

                    return null;
                }
            }

            return resultFileName;
        }

        /// <summary>
        /// Android 10 and later take the public Documents directory, which may be null. Older
        /// versions use Documents under emulated external storage, or the app's personal folder
        /// when that storage is not available.
        /// </summary>
        private static string GetRootPath()
        {
            string rootFilePath;

            switch (Build.VERSION.SdkInt)
            {
                case >= BuildVersionCodes.Q
                and < BuildVersionCodes.Tiramisu:
                    rootFilePath = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDocuments)?.AbsolutePath;

                    break;

                case >= BuildVersionCodes.Tiramisu:
                    rootFilePath = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDocuments)?.AbsolutePath;

                    break;

                default:
                    rootFilePath = Android.OS.Environment.IsExternalStorageEmulated && Android.OS.Environment.DirectoryDocuments != null && Android.OS.Environment.ExternalStorageDirectory != null
                        ? Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, Android.OS.Environment.DirectoryDocuments)
                        : System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);

                    break;
            }

            return rootFilePath;
        }
    }
}
