/*
 * Reads the app's current store listing and opens the app's store page. GetInfoAsync downloads the
 * listing page for the running package, then pulls a version number and a release-notes block out
 * of the raw HTML with two regular expressions. Failures are tracked and come back as an
 * Exception-status response rather than thrown. OpenAppInStoreAsync first tries a market: link
 * handed only to the store app, and when no activity accepts it, opens the web listing URL
 * instead. Both methods read the package name and store address held in two fields set when the
 * instance is built.
 */
using Clarity.Helpers;
using Clarity.Models;
using Clarity.Services.DependencyServices.AppStoreService;
using Clarity.Services.Entities;
using Clarity.Services.TrackingService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Android.Net;

namespace Base.Droid.Services
{
    public sealed class AppStoreService : IAppStoreService
    {
        public async Task<ClassicServiceResponse<AppStoreInfo>> GetInfoAsync()
        {
            // Declared before the try and filled step by step so the catch can report how far the
            // request got; values not yet reached are sent as empty strings.
            var version = string.Empty;
            var releaseNotes = string.Empty;
            var url = string.Empty;
            var content = string.Empty;

            try
            {
                // A blank package name is turned into an exception so it goes through the same
                // tracking and error response as a network failure.
                if (string.IsNullOrWhiteSpace(_packageName))
                {
                    throw new ArgumentNullException(nameof(_packageName));
                }

                url = $"{_storeUrl}/store/apps/details?id={_packageName}";

                using var client = new HttpClient();
                // The headers are cleared first so only the fixed User-Agent below goes with the
                // request.
                client.DefaultRequestHeaders.Clear();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla/5.0 (Windows; U; WindowsNT 5.1; en-US; rv1.8.1.6) Gecko/20070725 Firefox/2.0.0.6");

                var response = await client.GetAsync(url);
                // The body is read before the status check so a failed request's page is still in
                // content when the catch tracks it.
                content = await response.Content.ReadAsStringAsync();

                if (!response.IsSuccessStatusCode)
                {
                    // A non-success status becomes an exception carrying the reason phrase, which
                    // becomes the response's error message.
                    throw new Exception(response.ReasonPhrase);
                }

                // Either parse returns an empty string when its pattern is not found, and the
                // response still counts as successful.
                version = GetVersion(content);
                releaseNotes = GetReleaseNotes(content);

                return new ClassicServiceResponse<AppStoreInfo>(ClassicResponseStatuses.Successful)
                {
                    Result = new AppStoreInfo
                    {
                        Version = version,
                        ReleaseNotes = releaseNotes
                    }
                };
            }
            catch (Exception exc)
            {
                TrackingService.Instance.TrackError(exc, new Dictionary<string, string>
                {
                    { nameof(_packageName), _packageName ?? "null" },
                    { nameof(url), url },
                    { nameof(content), content },
                    { nameof(version), version },
                    { nameof(releaseNotes), releaseNotes }
                });

                return new ClassicServiceResponse<AppStoreInfo>(ClassicResponseStatuses.Exception, exc.Message);
            }
        }

        public Task OpenAppInStoreAsync()
        {
            var uriString = string.Empty;

            try
            {
                if (string.IsNullOrWhiteSpace(_packageName))
                {
                    throw new ArgumentNullException(nameof(_packageName));
                }

                uriString = $"market://details?id={_packageName}";

                Android.Content.Intent playMarket = new Android.Content.Intent(Android.Content.Intent.ActionView, Android.Net.Uri.Parse(uriString));

                // Limits the intent to that one store package; if no activity in it accepts the
                // intent, StartActivity throws ActivityNotFoundException and the catch below opens
                // the web listing.
                playMarket.SetPackage("com.android.vending");
                // NewTask is needed because the activity is started from the application context,
                // not from an activity.
                playMarket.SetFlags(Android.Content.ActivityFlags.NewTask);

                Android.App.Application.Context.StartActivity(playMarket);
            }
            catch (Android.Content.ActivityNotFoundException ex)
            {
                // The same listing over HTTP with no package set, so any app that views web links
                // can take it.
                uriString = $"{_storeUrl}/store/apps/details?id={_packageName}";

                Android.Content.Intent intent = new Android.Content.Intent(Android.Content.Intent.ActionView, Android.Net.Uri.Parse(uriString));
                intent.AddFlags(Android.Content.ActivityFlags.NewTask);
                Android.App.Application.Context.StartActivity(intent);

                // Tracked even after the fallback has opened, so each time the store app could not
                // take the link is still recorded.
                TrackingService.Instance.TrackError(ex, new Dictionary<string, string>
                {
                    { nameof(_packageName), _packageName ?? "null" },
                    { nameof(uriString), uriString }
                });
            }
            catch (Exception exc)
            {
                TrackingService.Instance.TrackError(exc, new Dictionary<string, string>
                {
                    { nameof(_packageName), _packageName ?? "null" },
                    { nameof(uriString), uriString }
                });
            }

            // All work above is synchronous; the Task only satisfies the interface.
            return Task.CompletedTask;
        }

        /// <summary>
        /// Finds the first text shaped like [["1.2.3"]] and strips three wrapper characters from
        /// each end. Example: [["2.14.1"]] has length 12, so Substring(3, 6) returns 2.14.1. The
        /// length guard keeps Substring from getting a negative count, and no match gives an empty
        /// string.
        /// </summary>
        private static string GetVersion(string html)
        {
            var matchedResult = new Regex("\\[\\[\\\"\\d{0,3}\\.\\d{1,5}(.\\d{0,5})\\\"\\]\\]", RegexOptions.Singleline)
                                    .Matches(html)
                                    .FirstOrDefault();

            if (matchedResult == null || matchedResult.Value == null || matchedResult.Value.Length <= 6)
            {
                return string.Empty;
            }

            return matchedResult.Value.Substring(3, matchedResult.Value.Length - 3 - 3);
        }

        private static string GetReleaseNotes(string html)
        {
            // Takes the first pair of divs with the given class and the description itemprop whose
            // inner text holds no closing div tag. It converts the whole match, wrapper tags
            // included, to plain text. No match gives an empty string.
            var matchedResult = new Regex("(<div class=\"SfzRHd\"><div itemprop=\"description\">)((?!(<\\/div>)).){0,}(</div></div>)", RegexOptions.Singleline)
                                    .Matches(html)
                                    .FirstOrDefault();

            if (matchedResult == null || matchedResult.Value == null || matchedResult.Value.Length <= 0)
            {
                return string.Empty;
            }

            return HtmlHelper.ConvertHtmlToPlainText(matchedResult.Value);
        }

        /// <summary>
        /// Read from the application context once, when the service is created; both public methods
        /// refuse to run when it is blank.
        /// </summary>
        private readonly string _packageName = Android.App.Application.Context.PackageName;

        // The store's address: the STORE_URL setting, else the public store.
        private readonly string _storeUrl = Environment.GetEnvironmentVariable("STORE_URL") ?? "https://play.google.com";
    }
}
