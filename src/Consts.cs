/*
 * Compile-time constants shared by the plugin: the license module id used by the EntryPoint
 * attribute, the Sentry settings, and the project, source and release values that tag log events.
 */
namespace Plugin
{
    public static class Consts
    {
        /// <summary>
        /// 21016318
        /// </summary>
        public const int PluginLicenseModuleId = 21016318;
        
        public const string SentryDsn = "https://YOUR_SENTRY_KEY@sentry.monitoring.example/15";
        public const string ElkUrl = "https://logs.monitoring.example";
        /// <summary>
        /// ReleaseVersion and ReleaseType also become Sentry's Release and Environment and are
        /// passed to SailPlay.Main.Run.
        /// </summary>
        public const string ReleaseVersion = "10.12.49";
        public const string ReleaseType = "dev";
        
        public const string ProjectName = "iiko-sailplay";
        public const string SourceName = "plugin";
        
        /// <summary>
        /// Plugin.SailPlayPlugin
        /// </summary>
        public const string PluginName = "Plugin.SailPlayPlugin";
    }
}
