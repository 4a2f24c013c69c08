using Resto.Front.Api;

namespace Plugin.SailPlay
{
    /// <summary>
    /// The host services that SailPlay works with.
    /// </summary>
    public static class PluginContext
    {
        public static IOperationService Operations { get; private set; }

        public static void Initialize()
        {
            Operations = Resto.Front.Api.PluginContext.Operations;
        }
    }
}
