/*
 * Installs per-request hooks. Every resource request gets a fresh CustomResourceRequestHandler
 * that shares the same callback, which the browser plugin uses to learn that the network is
 * responding.
 */
using System;
using CefSharp;
using CefSharp.Handler;

namespace MovieMaker.Plugin.Plugins.ChromiumWebPlugin
{
    public class CustomRequestHandler : RequestHandler
    {
        private readonly Action<string> _receiveDataAction;

        public CustomRequestHandler(Action<string> responseAction)
        {
            _receiveDataAction = responseAction;
        }

        protected override IResourceRequestHandler GetResourceRequestHandler(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, bool isNavigation, bool isDownload,
            string requestInitiator, ref bool disableDefaultHandling)
        {
            return new CustomResourceRequestHandler(_receiveDataAction);
        }

    }
}
