/*
 * Exposes a CallInit method that runs the Community Toolkit's XCT.Init setup.
 */
using Clarity.Services.Abstractions;
using Xamarin.CommunityToolkit.Helpers;

namespace Xamarin.CommunityToolkit.Initializer
{
    internal sealed class XCTInitCaller
    {
        public void CallInit()
        {
            XCT.Init();
        }
    }
}
