/*
 * Owns one browser plugin, created in the constructor and disposed with the controller. The
 * constructor must run on a thread that has a synchronization context, because it captures a
 * scheduler from that context and throws otherwise.
 */
using System.Threading.Tasks;
using MovieMaker.Plugin.Plugins.ChromiumWebPlugin;
using MovieMaker.LogFactory.ITF;

namespace MovieMaker.Plugin
{
    public class PluginController : IPluginController
    {
        private readonly TaskScheduler _scheduler;

        public PluginController(ILog logger)
        {
            _scheduler = TaskScheduler.FromCurrentSynchronizationContext();
            BrowserPlugin = new ChromiumWebBrowserPlugin();
        }

        public ChromiumWebBrowserPlugin BrowserPlugin { get; private set; }

        public void Dispose()
        {
            BrowserPlugin?.Dispose();
        }
    }
}
