/*
 * Compile-time constants giving the plugin's identifier, display name and version string.
 */
namespace ColoredReentry
{
    public static class MyPluginInfo
    {
        public const string PLUGIN_GUID = "ColoredReentry";
        public const string PLUGIN_NAME = "ColoredReentry";
        public const string PLUGIN_VERSION = "1.0.0";
    }
}
