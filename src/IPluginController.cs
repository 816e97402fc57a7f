/*
 * Exposes the single browser plugin, disposed together with its controller.
 */
using System;
using MovieMaker.Plugin.Plugins.ChromiumWebPlugin;

namespace MovieMaker.Plugin
{
    public interface IPluginController : IDisposable
    {
         ChromiumWebBrowserPlugin BrowserPlugin { get; }
    }
}
