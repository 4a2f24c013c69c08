// Replacement for Awesome.Iiko.ViewSession, the plugin maker's UI library (not served): the thread that the
// plugin's windows run on, without WPF.
using System.Threading;

namespace Awesome.Iiko.ViewSession
{
    public static class ViewSession
    {
        private static Thread thread;
        private static ManualResetEvent shutdown;

        public static void Initialize()
        {
            shutdown = new ManualResetEvent(false);
            thread = new Thread(() => shutdown.WaitOne()) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        public static void Shutdown()
        {
            if (thread == null)
            {
                return;
            }

            shutdown.Set();
            thread.Join();
            thread = null;
        }
    }
}
