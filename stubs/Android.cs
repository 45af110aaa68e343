// Stand-in for Android itself (Mono.Android): a small device that runs in this process. There is no
// Android workload or device on these machines; only the members the project calls are here.
namespace Android.Content
{
    public class Context
    {
    }
}

namespace Android.OS
{
    public sealed class Bundle
    {
    }
}
