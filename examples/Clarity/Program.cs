/*
 * Starts the app with the optional action and shift JSON arguments, then prints where the shell
 * is, its current page's title and any label text on that page.
 */
using System;
using ClarityExample;
using Xamarin.Forms;

// Usage: [action [shift JSON]], such as PendingShiftsWidget.OpenShiftDetailsAction '{"Id":7,"Start":"2026-12-14T08:00:00","End":"2026-12-14T16:00:00"}'
var shell = ClarityHost.Start(args.Length > 0 ? args[0] : null, args.Length > 1 ? args[1] : null);

var page = shell.CurrentPage;
Console.WriteLine($"Location: {shell.CurrentState.Location}");
Console.WriteLine($"Page: {page.Title}{(page is ContentPage { Content: Label label } ? ": " + label.Text : string.Empty)}");
