/*
 * Host-loaded plugin that sets up logging, starts the view session and SailPlay.Main, and tears
 * them down in reverse order on disposal. The constructor configures a global Serilog logger that
 * writes to Sentry and to the host log, then passes the subscriptions stack to SailPlay.Main.Run.
 * Dispose stops SailPlay.Main, pops and disposes the stack, shuts down the view session and then
 * flushes the logger. The first three teardown steps each catch their own exceptions, so a failure
 * in one does not skip the others.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Serilog;
using Plugin.Extensions;

namespace Plugin
{
    [PluginLicenseModuleId(Consts.PluginLicenseModuleId)]
    public sealed class EntryPoint : IFrontPlugin
    {
        /// <summary>
        /// A stack, so Dispose releases subscriptions in the reverse of the order they were pushed.
        /// </summary>
        private readonly Stack<IDisposable> subscriptions;

        public EntryPoint()
        {
            subscriptions = new Stack<IDisposable>();
            // A failure in any startup step goes to the host log instead of escaping the
            // constructor, and the steps after it are skipped.
            try
            {
                // Logging is configured first so that the Serilog calls below, including the
                // startup warning, reach the sinks.
                InitializeComponents();
                Awesome.Iiko.ViewSession.ViewSession.Initialize();
                
                SailPlay.Main.Run(subscriptions, Consts.ProjectName, Consts.ReleaseType, Consts.ReleaseVersion);

                // Logged at Warning because Sentry only sends Warning and above as events, so
                // startup becomes a Sentry event and not just a breadcrumb.
                Log.Warning("Start project:{ProjectName}, version:{ReleaseVersion}, env:{ReleaseType}",
                    Consts.ProjectName,
                    Consts.ReleaseVersion,
                    Consts.ReleaseType
                );
            }
            catch (Exception ex)
            {
                PluginContext.Log.Error(ex.Message, ex);
            }
        }

        private void InitializeComponents()
        {
            InitializeLogger();

            SailPlay.PluginContext.Initialize();
        }
        
        private static void InitializeLogger()
        {
            // Replaces the static Log.Logger, and the enrichers attach these four properties to
            // every event.
            Log.Logger = new LoggerConfiguration()
                .Enrich.WithProperty("ProjectName", Consts.ProjectName)
                .Enrich.WithProperty("SourceName", Consts.SourceName)
                .Enrich.WithProperty("ReleaseVersion", Consts.ReleaseVersion)
                .Enrich.WithProperty("ReleaseType", Consts.ReleaseType)
                .WriteTo.Sentry(item =>
                {
                    item.Dsn = Consts.SentryDsn;
                    item.SendDefaultPii = true;
                    item.StackTraceMode = Sentry.StackTraceMode.Enhanced;
                    item.MaxBreadcrumbs = 200;
                    item.Environment = Consts.ReleaseType;
                    item.Release = Consts.ReleaseVersion;
                    // Information and above are kept as breadcrumbs (up to 200); Warning and above
                    // are sent as events.
                    item.MinimumBreadcrumbLevel = Serilog.Events.LogEventLevel.Information;
                    item.MinimumEventLevel = Serilog.Events.LogEventLevel.Warning;

                    AddIikoTags(item);
                })
                .WriteTo.IikoSink()
                .CreateLogger();
        }

        private static void AddIikoTags(Sentry.Serilog.SentrySerilogOptions item)
        {
            // These tags are read once, when the logger is built. If any host object is null, the
            // null-conditional calls store a null tag value instead of throwing.
            var terminal = PluginContext.Operations.GetHostTerminal();
            var terminalGroup = PluginContext.Operations.GetHostTerminalsGroup();
            var depart = PluginContext.Operations.GetHostRestaurant();

            item.DefaultTags.Add("TerminalId", terminal?.Id.ToString());
            item.DefaultTags.Add("TerminalName", terminal?.Name);
            item.DefaultTags.Add("TerminalsGroupId", terminalGroup?.Id.ToString());
            item.DefaultTags.Add("TerminalsGroupName", terminalGroup?.Name);
            item.DefaultTags.Add("RestaurantName", depart?.Name);
            item.DefaultTags.Add("DepartmentCode", depart?.DepartmentCode);
            item.DefaultTags.Add("CompanyName", depart?.CompanyName);
            item.DefaultTags.Add("DepartmentId", depart?.DepartmentId.ToString());
        }

        public void Dispose()
        {
            try
            {
                // InvalidComObjectException is ignored without logging, here and in the loop
                // below; other exceptions go to the host log.
                SailPlay.Main.Stop();
            }
            catch (InvalidComObjectException) { }
            catch (Exception ex)
            {
                PluginContext.Log.Error(ex.Message, ex);
            }

            // Each pop has its own try, so one disposable that throws does not stop the rest from
            // being disposed.
            while (subscriptions.Any())
            {
                try
                {
                    subscriptions.Pop().Dispose();
                }
                catch (InvalidComObjectException) { }
                catch (Exception ex)
                {
                    PluginContext.Log.Error(ex.Message, ex);
                }
            }

            try
            {
                Awesome.Iiko.ViewSession.ViewSession.Shutdown();
            }
            catch (Exception ex)
            {
                PluginContext.Log.Error(ex.Message, ex);
            }
            
            // The flush runs after the other teardown so their Serilog output is written first.
            // The final message then goes straight to the host log.
            Log.CloseAndFlush();
            
            PluginContext.Log.Info("Plugin stopped.");
        }
    }
}
