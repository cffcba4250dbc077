/*
 * Holds the plugin's fixed identifier, display name and version as compile-time constants.
 */
namespace boonsapi;

public static class PluginInfo
{
    public const string PLUGIN_GUID = "fenbevan";
    public const string PLUGIN_NAME = "fenbevan";
    public const string PLUGIN_VERSION = "1.0.0";
}
