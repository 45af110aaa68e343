/*
 * These tests start the app through ClarityHost, either plainly or as the pending-shifts widget
 * would with an action string and optional shift JSON, and then read the resulting shell's route,
 * navigation stack and current page. A plain start must land on //home with the tab and toolbar
 * layouts set, the community toolkit initialized and the employee package as context. Widget
 * actions must route to //pendingshifts or to a shift's details. Bad or unknown input must leave
 * the shell at //home. A later delivery must replace the shown details.
 */
using Clarity.Droid;
using Clarity.Employee.Shell;
using Clarity.Entities;
using ClarityExample;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Tests
{
    public class AppTests
    {
        /// <summary>
        /// Passed as the first argument of ClarityHost.Start or Deliver; the tests expect only
        /// these two action strings to navigate anywhere.
        /// </summary>
        const string OpenPendingShifts = "PendingShiftsWidget.OpenPendingShiftsAction";
        const string OpenShiftDetails = "PendingShiftsWidget.OpenShiftDetailsAction";

        /// <summary>
        /// Doubled braces are literal braces in the interpolated string, so ShiftJson(7) gives
        /// {"Id":7,"Start":"2026-12-14T08:00:00","End":"2026-12-14T16:00:00"}.
        /// </summary>
        static string ShiftJson(int id) => $"{{\"Id\":{id},\"Start\":\"2026-12-14T08:00:00\",\"End\":\"2026-12-14T16:00:00\"}}";

        [Fact]
        public void LaunchShowsTheEmployeeShell()
        {
            var shell = ClarityHost.Start();

            Assert.IsType<EmployeeShell>(shell);
            Assert.Equal("//home", shell.CurrentState.Location.ToString());
            Assert.Equal(Resource.Layout.Tabbar, FormsAppCompatActivity.TabLayoutResource);
            Assert.Equal(Resource.Layout.Toolbar, FormsAppCompatActivity.ToolbarResource);
            Assert.True(XCT.IsInitialized);
            Assert.Equal("com.clarity.employee", Android.App.Application.Context.PackageName);
        }

        [Fact]
        public void TheWidgetOpensThePendingShifts()
        {
            var shell = ClarityHost.Start(OpenPendingShifts);

            Assert.Equal("//pendingshifts", shell.CurrentState.Location.ToString());
        }

        [Fact]
        public void TheWidgetOpensAShiftsDetails()
        {
            var shell = ClarityHost.Start(OpenShiftDetails, ShiftJson(7));

            Assert.StartsWith("//pendingshifts/", shell.CurrentState.Location.ToString());
            // The details page is bound to the deserialized shift, so its Id proves the JSON
            // reached the page.
            Assert.Equal(7, Assert.IsType<ShiftV2>(shell.CurrentPage.BindingContext).Id);
        }

        /// <summary>
        /// The cases are no JSON, truncated JSON, the JSON literal null (which parses to no shift),
        /// and valid JSON under an unknown action; each must leave the shell at //home.
        /// </summary>
        [Theory]
        [InlineData(OpenShiftDetails, null)]
        [InlineData(OpenShiftDetails, "{\"Id\":")]
        [InlineData(OpenShiftDetails, "null")]
        [InlineData("PendingShiftsWidget.UnknownAction", "{\"Id\":7}")]
        public void AMissingOrBadShiftOrAnUnknownActionOpensNothing(string action, string shiftJson)
        {
            var shell = ClarityHost.Start(action, shiftJson);

            Assert.Equal("//home", shell.CurrentState.Location.ToString());
        }

        [Fact]
        public void AShiftsDetailsReplaceTheDetailsShown()
        {
            var shell = ClarityHost.Start(OpenShiftDetails, ShiftJson(7));

            ClarityHost.Deliver(OpenShiftDetails, ShiftJson(8));

            // The details for 7 are already open, so a count of 2 shows that the details for 8
            // took their place rather than being pushed on top.
            Assert.Equal(2, shell.Navigation.NavigationStack.Count);
            Assert.Equal(8, Assert.IsType<ShiftV2>(shell.CurrentPage.BindingContext).Id);
        }
    }
}
