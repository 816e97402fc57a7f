/*
 * Suppresses the browser's context menu. RunContextMenu reports the menu as handled without
 * showing anything, and command selections are also reported as handled, so a right-click produces
 * no menu.
 */
using CefSharp;

namespace MovieMaker.Plugin.Plugins.ChromiumWebPlugin
{
    public class BrowserMenuHandler:IContextMenuHandler
    {
        /// <summary>
        /// Leaves the menu model untouched; no items are added or removed here.
        /// </summary>
        void IContextMenuHandler.OnBeforeContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model)
        {
        }

        bool IContextMenuHandler.OnContextMenuCommand(IWebBrowser browserControl, IBrowser browser, IFrame frame,
            IContextMenuParams parameters, CefMenuCommand commandId, CefEventFlags eventFlags)
        {
            return true;
        }

        void IContextMenuHandler.OnContextMenuDismissed(IWebBrowser browserControl, IBrowser browser, IFrame frame)
        {
            
        }

        bool IContextMenuHandler.RunContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters,
            IMenuModel model, IRunContextMenuCallback callback)
        {
            return true;
        }
    }
}
