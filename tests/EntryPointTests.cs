using System;
using System.Collections.Generic;
using System.IO;
using Plugin;
using Pos;
using Resto.Front.Api;
using Sentry;
using Serilog;
using Xunit;

namespace Tests
{
    // The plugin's state is static, so all tests stay in this class; each begins behind the licence check.
    public sealed class EntryPointTests
    {
        /// <summary>
        /// NewLine is set to a line feed so the expected strings, which end in \n, hold on every
        /// platform.
        /// </summary>
        private readonly StringWriter host = new StringWriter { NewLine = "\n" };
        private readonly PosOperations operations;

        public EntryPointTests()
        {
            // The terminal name, group name and department code set here come back as Sentry tags
            // in the last test.
            operations = new PosOperations(host,
                new Terminal { Name = "Bar 1" },
                new Terminal { Name = "Hall" },
                new Restaurant { DepartmentCode = "D42" });
            // xUnit builds a new instance for each test, so every test gets fresh static host
            // properties before its EntryPoint reads them.
            PluginContext.Log = new PosLog(host);
            PluginContext.Operations = operations;
        }

        [Fact]
        public void StartLogsAndAddsTheButton()
        {
            using (new EntryPoint())
            {
                Assert.Contains("INFO SailPlay started on terminal \"Bar 1\"\n", host.ToString());
                Assert.Contains("WARN Start project:\"iiko-sailplay\", version:\"10.12.49\", env:\"dev\"\n", host.ToString());
                Assert.Contains("SailPlay", operations.PluginsMenu.Keys);
            }
        }

        [Fact]
        public void ButtonShowsTheRelease()
        {
            using (new EntryPoint())
            {
                operations.PressButton("SailPlay");
                Assert.Contains("POPUP iiko-sailplay: 10.12.49 (dev)\n", host.ToString());
            }
        }

        [Fact]
        public void StopRemovesTheButtonAndLogs()
        {
            // The plugin is started and disposed without a using block, so both outputs are in the
            // writer. EndsWith checks that the stop message is the last line written.
            new EntryPoint().Dispose();
            Assert.Contains("INFO SailPlay stopped\n", host.ToString());
            Assert.Empty(operations.PluginsMenu);
            Assert.EndsWith("INFO Plugin stopped.\n", host.ToString());
        }

        [Fact]
        public void FailedStartIsLoggedAndStillStops()
        {
            // With no operation service, start fails. The constructor still returns, an ERROR line
            // is logged, and Dispose still writes the stop line.
            PluginContext.Operations = null;
            var plugin = new EntryPoint();
            Assert.Contains("ERROR ", host.ToString());
            plugin.Dispose();
            Assert.EndsWith("INFO Plugin stopped.\n", host.ToString());
        }

        [Fact]
        public void HostLogSinkMapsLevels()
        {
            using (new EntryPoint())
            {
                // Start-up output is cleared, so the comparison sees only the six lines below.
                // Fatal and Error become ERROR, Warning becomes WARN, Information becomes INFO,
                // and a given exception follows the message.
                host.GetStringBuilder().Clear();
                var exception = new InvalidOperationException("broken");
                Log.Error(exception, "failed");
                Log.Fatal(exception, "fatal");
                Log.Error("plain");
                Log.Information("info");
                Log.Warning(exception, "odd");
                Log.Warning("warn");
                Assert.Equal("ERROR failed System.InvalidOperationException: broken\nERROR fatal System.InvalidOperationException: broken\n"
                    + "ERROR plain\nINFO info\nWARN odd System.InvalidOperationException: broken\nWARN warn\n", host.ToString());
            }
        }

        [Fact]
        public void WarningReachesSentryWithTagsAndBreadcrumbs()
        {
            var events = new List<SentryEvent>();
            using (new EntryPoint())
            {
                // The processor records each event when it is captured and returns it unchanged,
                // so capturing goes on.
                SentrySdk.ConfigureScope(scope => scope.AddEventProcessor(sentryEvent =>
                {
                    events.Add(sentryEvent);
                    return sentryEvent;
                }));
                Log.Information("before");
                // An Information entry gives no event; it shows up instead as the breadcrumb
                // "before" on the Warning's event.
                Assert.Empty(events);
                Log.Warning("after");
            }

            var sent = Assert.Single(events);
            Assert.Equal("after", sent.Message.Message);
            Assert.Equal("Bar 1", sent.Tags["TerminalName"]);
            Assert.Equal("Hall", sent.Tags["TerminalsGroupName"]);
            Assert.Equal("D42", sent.Tags["DepartmentCode"]);
            Assert.Contains(sent.Breadcrumbs, breadcrumb => breadcrumb.Message == "before");
        }
    }
}
