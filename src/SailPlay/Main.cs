/*
 * Adds a SailPlay button to the host's plugins menu that shows the project name with the release
 * version and type, and logs the plugin's start and stop.
 */
using System;
using System.Collections.Generic;
using Serilog;

namespace Plugin.SailPlay
{
    public static class Main
    {
        public static void Run(Stack<IDisposable> subscriptions, string projectName, string releaseType, string releaseVersion)
        {
            // The menu button's handle goes on the caller's stack, so the stack's owner removes
            // the button by disposing it.
            subscriptions.Push(PluginContext.Operations.AddButtonToPluginsMenu("SailPlay",
                viewManager => viewManager.ShowOkPopup(projectName, $"{releaseVersion} ({releaseType})")));
            Log.Information("SailPlay started on terminal {TerminalName}", PluginContext.Operations.GetHostTerminal().Name);
        }

        public static void Stop()
        {
            Log.Information("SailPlay stopped");
        }
    }
}
