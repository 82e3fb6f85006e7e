// Stand-in for the native share plug-in (SocialConnector), not the phone's share sheet: prints what would
// be shared.
using Stubs;

namespace SocialConnector
{
    public static class SocialConnector
    {
        public static void Share(string text, string url, string textureUrl) =>
            Host.Output("[share] " + text.Replace("\n", "\\n").Replace("\r", "") + " | " + url + " | " + textureUrl);
    }
}
