// Stand-in for the CefSharp.Wpf package (not served here): a WPF control with the browser's
// surface. No renderer stands behind it, so it draws nothing, raises no load events and runs no
// script.
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace CefSharp.Wpf
{
    public class ChromiumWebBrowser : Control, IWebBrowser, IDisposable
    {
        public static readonly DependencyProperty IsLoadingProperty =
            DependencyProperty.Register("IsLoading", typeof(bool), typeof(ChromiumWebBrowser));

#pragma warning disable 67
        public event EventHandler<LoadErrorEventArgs> LoadError;

        public event EventHandler<FrameLoadStartEventArgs> FrameLoadStart;

        public event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;
#pragma warning restore 67

        public ILifeSpanHandler LifeSpanHandler { get; set; }

        public IContextMenuHandler MenuHandler { get; set; }

        public IRequestHandler RequestHandler { get; set; }

        public string Address { get; set; }

        public JavascriptObjectRepository JavascriptObjectRepository { get; } = new JavascriptObjectRepository();

        /// <summary>
        /// Only stores the url in Address, whereas CefSharp's Load also starts navigating to it.
        /// </summary>
        public void Load(string url)
        {
            Address = url;
        }

        /// <summary>
        /// Gives a faulted task, as does WaitForInitialLoadAsync, where CefSharp runs the script or
        /// waits for the first load.
        /// </summary>
        public Task<JavascriptResponse> EvaluateScriptAsync(string script, TimeSpan? timeout = null, bool useImmediatelyInvokedFuncExpression = false)
        {
            return Task.FromException<JavascriptResponse>(new NotSupportedException("No renderer stands behind this browser."));
        }

        public Task<LoadUrlAsyncResponse> WaitForInitialLoadAsync()
        {
            return Task.FromException<LoadUrlAsyncResponse>(new NotSupportedException("No renderer stands behind this browser."));
        }

        public void Dispose()
        {
        }
    }
}
