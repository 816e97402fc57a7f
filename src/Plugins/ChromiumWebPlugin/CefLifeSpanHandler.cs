/*
 * Controls popup and window lifetime for the browser. Popup requests are cancelled, and http or
 * https targets are handed to the operating system through Process.Start. For popup browsers other
 * than DevTools, the hosting WPF window is shown when the browser is created and closed before the
 * browser closes. Window work is marshalled onto the control's dispatcher because CEF raises these
 * callbacks off the WPF thread.
 */
using System;
using System.Diagnostics;
using System.Windows;
using CefSharp;
using CefSharp.Wpf;

namespace MovieMaker.Plugin.Plugins.ChromiumWebPlugin
{
    public class CefLifeSpanHandler:ILifeSpanHandler
    {
        public bool DoClose(IWebBrowser chromiumWebBrowser, IBrowser browser)
        {
            return false;
        }

        public void OnAfterCreated(IWebBrowser browserControl, IBrowser browser)
        {
            // Main browsers are left alone; only live popups affect a window.
            if (browser.IsDisposed || browser.IsPopup == false)
            {
                return;
            }

            // The DevTools popup manages its own window.
            if (browser.MainFrame.Url.Equals("devtools://devtools/devtools_app.html"))
            {
                return;
            }

            if (browserControl is ChromiumWebBrowser chromiumWebBrowser)
            {
                chromiumWebBrowser.Dispatcher.Invoke(() =>
                {
                    var window = Window.GetWindow(chromiumWebBrowser);
                    // Acts only when the browser is the window's whole content, so a window
                    // hosting other UI is never shown or closed here.
                    if (window != null && window.Content == browserControl)
                    {
                        window.Show();
                    }
                });
            }
        }

        public void OnBeforeClose(IWebBrowser browserControl, IBrowser browser)
        {
            if (browser.IsDisposed || browser.IsPopup == false)
            {
                return;
            }

            if (browser.MainFrame.Url.Equals("devtools://devtools/devtools_app.html"))
            {
                return;
            }

            if (browserControl is ChromiumWebBrowser chromiumWebBrowser)
            {
                chromiumWebBrowser.Dispatcher.Invoke(() =>
                {
                    var window = Window.GetWindow(chromiumWebBrowser);
                    if (window != null && window.Content == browserControl)
                    {
                        window.Close();
                    }
                });
            }
        }

        public bool OnBeforePopup(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, string targetUrl, string targetFrameName,
            WindowOpenDisposition targetDisposition, bool userGesture, IPopupFeatures popupFeatures, IWindowInfo windowInfo, IBrowserSettings browserSettings,
            ref bool noJavascriptAccess, out IWebBrowser newBrowser)
        {
            newBrowser = null;
            try
            {
                // Example: a mailto target fails the scheme check and is dropped, while an
                // absolute https address is opened outside the app.
                if (!string.IsNullOrWhiteSpace(targetUrl)
                    && Uri.TryCreate(targetUrl, UriKind.Absolute, out var uri)
                    && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                {
                    // A failed launch is ignored, so the popup is still cancelled.
                    Process.Start(uri.AbsoluteUri);
                }
            }
            catch (Exception)
            {
                
            }

            // Returning true cancels CEF's own popup, so no in-app popup window ever appears.
            return true;
        }
    }
}
