// Stand-in for the iikoFront POS: its log, its operations with the plugins menu, and its start, which holds no
// licence and so refuses every plugin.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;

namespace Pos
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var plugins = Assembly.LoadFrom(args[0]).GetTypes().Where(type => typeof(IFrontPlugin).IsAssignableFrom(type));
            foreach (var plugin in plugins)
            {
                var module = plugin.GetCustomAttribute<PluginLicenseModuleIdAttribute>()?.ModuleId;
                Console.WriteLine($"{plugin.FullName}: licence module {module} is not held by this terminal; the plugin is not started.");
            }
        }
    }

    public sealed class PosLog : ILog
    {
        private readonly TextWriter writer;

        public PosLog(TextWriter writer)
        {
            this.writer = writer;
        }

        public void Info(string message) => writer.WriteLine("INFO " + message);
        public void Warn(string message) => writer.WriteLine("WARN " + message);
        public void Warn(string message, Exception exception) => writer.WriteLine($"WARN {message} {exception}");
        public void Error(string message) => writer.WriteLine("ERROR " + message);
        public void Error(string message, Exception exception) => writer.WriteLine($"ERROR {message} {exception}");
    }

    public sealed class PosOperations : IOperationService, IViewManager
    {
        private readonly TextWriter writer;
        private readonly ITerminal terminal;
        private readonly ITerminalsGroup terminalsGroup;
        private readonly IRestaurant restaurant;

        public PosOperations(TextWriter writer, ITerminal terminal, ITerminalsGroup terminalsGroup, IRestaurant restaurant)
        {
            this.writer = writer;
            this.terminal = terminal;
            this.terminalsGroup = terminalsGroup;
            this.restaurant = restaurant;
        }

        /// <summary>
        /// The plugins menu: each button's caption and what pressing it does.
        /// </summary>
        public Dictionary<string, Action<IViewManager>> PluginsMenu { get; } = new Dictionary<string, Action<IViewManager>>();

        public ITerminal GetHostTerminal() => terminal;
        public ITerminalsGroup GetHostTerminalsGroup() => terminalsGroup;
        public IRestaurant GetHostRestaurant() => restaurant;

        public IDisposable AddButtonToPluginsMenu(string caption, Action<IViewManager> callback)
        {
            PluginsMenu.Add(caption, callback);
            return new Button(() => PluginsMenu.Remove(caption));
        }

        /// <summary>
        /// This method is not part of the host's operation service; it stands in for a user
        /// pressing a menu button, and passes this object as the view manager.
        /// </summary>
        public void PressButton(string caption) => PluginsMenu[caption](this);

        /// <summary>
        /// Writes a POPUP line to the shared writer instead of opening a popup window, as the POS
        /// does.
        /// </summary>
        public void ShowOkPopup(string title, string message) => writer.WriteLine($"POPUP {title}: {message}");

        private sealed class Button : IDisposable
        {
            private readonly Action remove;

            public Button(Action remove)
            {
                this.remove = remove;
            }

            public void Dispose() => remove();
        }
    }

    /// <summary>
    /// A terminal or a terminals group.
    /// </summary>
    public sealed class Terminal : ITerminal, ITerminalsGroup
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }

    public sealed class Restaurant : IRestaurant
    {
        public string Name { get; set; }
        public string DepartmentCode { get; set; }
        public string CompanyName { get; set; }
        public Guid DepartmentId { get; set; }
    }
}
