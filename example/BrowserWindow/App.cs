using System;
using System.Windows;
using MovieMaker.LogFactory.ITF;
using MovieMaker.Plugin;

namespace BrowserWindow
{
    /// <summary>
    /// Hosts the browser plug-in in one window: the url is the first argument, a default page
    /// when none is given.
    /// </summary>
    public static class App
    {
        private class ExampleLog : ILog
        {
        }

        [STAThread]
        public static void Main()
        {
            var app = new Application();
            IPluginController controller = null;
            app.Startup += (sender, e) =>
            {
                // WPF has set the UI thread's synchronization context by now, which the controller captures.
                controller = new PluginController(new ExampleLog());
                controller.BrowserPlugin.CreateView();
                var url = e.Args.Length > 0 ? e.Args[0] : "https://example.com/";
                controller.BrowserPlugin.RefreshView(new Tuple<object, object>(url, "#000000"));
                new Window { Title = "Browser", Content = controller.BrowserPlugin.View }.Show();
            };
            app.Exit += (sender, e) => controller?.Dispose();
            app.Run();
        }
    }
}
