/*
 * Hosts a single CefSharp WPF browser inside a Border and can watch page loads for stalls.
 * CreateView builds the Border, then RefreshView or InitBrowser creates or reuses the browser and
 * points it at a URL. When RefreshView receives a URL-and-colour tuple, monitoring is on. A frame
 * starting to load the stored URL starts a 30-second timer, and any frame load end, 200 response
 * or POST body stops it. Timer expiry or a non-aborted load error swaps in a localized error page,
 * and a URL containing about.html tears the browser down instead.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using CefSharp;
using CefSharp.Wpf;
using MovieMaker.Common.Utls;
using MovieMaker.Common.WebService;
using MovieMaker.Translation;

namespace MovieMaker.Plugin.Plugins.ChromiumWebPlugin
{
    public class ChromiumWebBrowserPlugin : IDisposable
    {
        public ChromiumWebBrowser ChromiumWebBrowser => _chromiumWebBrowser;

        /// <summary>
        /// Set by RefreshView: true for tuple parameters and false for plain URLs. It gates the
        /// timer, the error page and the request handler.
        /// </summary>
        private bool _needMonitor = false;

        private bool _startMonitor = false;

        private DispatcherTimer _timer;
        /// <summary>
        /// Runs once per process before the first instance, since Cef.Initialize may only be called
        /// once. The CefSharpSettings flags are set first because they must be in place before
        /// initialization.
        /// </summary>
        static ChromiumWebBrowserPlugin()
        {
            CefSharpSettings.Proxy = null;

            CefSharpSettings.WcfEnabled = false;

            CefSharpSettings.RuntimeStyle = CefRuntimeStyle.Chrome;

            CefSharpSettings.SubprocessExitIfParentProcessClosed = true; 

            var cachePath = Path.Combine(PathUtils.CachePath, "CefCache");
            if (!Directory.Exists(cachePath))
            {
                Directory.CreateDirectory(cachePath);
            }

            // The global cache sits inside the root cache folder, because CEF requires CachePath
            // to be under RootCachePath.
            var globalPath = Path.Combine(cachePath, "global");
            if (!Directory.Exists(globalPath))
            {
                Directory.CreateDirectory(globalPath);
            }

            var setting = new CefSettings
            {
                BackgroundColor = Cef.ColorSetARGB(255, 0, 0, 0),
                ChromeRuntime = false,
                RootCachePath = cachePath,
                CachePath = globalPath,
                UserAgent = HttpWebService.UserAgent.Replace("HttpRequest", "ChromiumWebBrowser")
            };
            // False skips CefSharp's dependency check.
            Cef.Initialize(setting, false);
        }

        private ChromiumWebBrowser _chromiumWebBrowser;

        private Border _parentBorder;

        public FrameworkElement View => _parentBorder;

        /// <summary>
        /// Must run before InitBrowser, which places the browser in this Border.
        /// </summary>
        public void CreateView()
        {
            _parentBorder = new Border();
        }

        /// <summary>
        /// This member and the two below require a browser already created by InitBrowser.
        /// </summary>
        public void RegisterJavascript(string name, object objectToBind, bool isAsync)
        {
            _chromiumWebBrowser.JavascriptObjectRepository.Register(name, objectToBind, isAsync, null);
        }

        public Task<JavascriptResponse> EvaluateScriptAsync(string script, TimeSpan? timeout = null, bool useImmediatelyInvokedFuncExpression = false)
        {
            return _chromiumWebBrowser.EvaluateScriptAsync(script, timeout, useImmediatelyInvokedFuncExpression);
        }

        public Task<LoadUrlAsyncResponse> WaitForInitialLoadAsync()
        {
            return  _chromiumWebBrowser.WaitForInitialLoadAsync();
        }

        private ChromiumWebBrowser CreateWebBrowser()
        {
            var webBrowser = new ChromiumWebBrowser()
            {
                LifeSpanHandler = new CefLifeSpanHandler(),
                Background = Brushes.Black,
                MenuHandler = new BrowserMenuHandler(),
            };
            
            // These handlers are detached again when RefreshView disposes the browser for
            // about.html.
            webBrowser.LoadError += ChromiumWebBrowser_LoadError;
            webBrowser.FrameLoadStart += ChromiumWebBrowser_FrameLoadStart;
            webBrowser.FrameLoadEnd += ChromiumWebBrowser_FrameLoadEnd;

            return webBrowser;
        }

        /// <summary>
        /// Reuses the existing browser. An empty url keeps the current address, and a null
        /// background keeps the current brush.
        /// </summary>
        public void InitBrowser(string url = "", Brush background = null)
        {
            if (_chromiumWebBrowser == null)
            {
                _chromiumWebBrowser = CreateWebBrowser();
            }

            if (background != null)
            { 
                _chromiumWebBrowser.Background = background;
            }


            if (!string.IsNullOrEmpty(url))
            {
                _chromiumWebBrowser.Address = url;
            }

            // Only monitored loads install the request handler that reports responses back to
            // ResponseData.
            if (_needMonitor)
            {
                _chromiumWebBrowser.RequestHandler = new CustomRequestHandler(ResponseData);
            }

            _parentBorder.Child = _chromiumWebBrowser;
            _parentBorder.InvalidateVisual();
            _parentBorder.UpdateLayout();
        }

        /// <summary>
        /// Any 200 response or POST body counts as a sign of life and cancels the stall timer.
        /// CEF raises these off the UI thread, so the timer is only touched on the browser's
        /// dispatcher.
        /// </summary>
        private void ResponseData(string msg)
        {
            // Rechecked here because a handler installed for an earlier monitored load stays on
            // the browser after monitoring is switched off.
            if (_needMonitor)
            {
                _chromiumWebBrowser?.Dispatcher.BeginInvoke(new Action(StopMonitor));
            }
        }

        private void ChromiumWebBrowser_FrameLoadEnd(object sender, FrameLoadEndEventArgs e)
        {
            // Any frame ending its load, including an iframe, cancels the timer; StopMonitor does
            // nothing if no timer is running.
            _chromiumWebBrowser?.Dispatcher.BeginInvoke(new Action(StopMonitor));
        }

        private string _url = "";

        private void ChromiumWebBrowser_FrameLoadStart(object sender, FrameLoadStartEventArgs e)
        {
            // Only a frame loading exactly the URL given to RefreshView starts the timer, so
            // subframe or redirect URLs do not. StartMonitor itself exits when monitoring is off.
            if (_url.Equals(e.Url))
            {
                _chromiumWebBrowser?.Dispatcher.BeginInvoke(new Action(StartMonitor));
            }
        }

        private void ChromiumWebBrowser_LoadError(object sender, LoadErrorEventArgs e)
        {
            // Aborted loads, such as a navigation replaced by another, are not shown as errors.
            if (e.ErrorCode != CefErrorCode.Aborted && _needMonitor)
            {
                ShowError();
            }
        }

        private void ShowError()
        {
            var errorFile = GetErrorHtml();
            // If the localized file is missing, nothing is shown; there is no fallback to the
            // English page.
            if (File.Exists(errorFile))
            {
                _chromiumWebBrowser?.Dispatcher.Invoke(() =>
                {
                    _chromiumWebBrowser.SetValue(ChromiumWebBrowser.IsLoadingProperty, false);
                    _chromiumWebBrowser.Load(errorFile);
                });
            }
        }

        public string GetErrorHtml()
        {
            var mainPath = AppDomain.CurrentDomain.BaseDirectory;
            var errorFile = Path.Combine(mainPath, "error.html");

            // Example: alias de gives error_de.html in the application folder, while a null
            // language or en gives error.html.
            var language = LanguageLoader.GetCurrentLanguage();
            var curLanguage = language == null ? "en" : language.Alias;
            if (curLanguage != "en")
            {
                errorFile = Path.Combine(mainPath, $"error_{curLanguage}.html");
            }

            return errorFile;
        }

        private void StartMonitor()
        {
            if (!_needMonitor)
            {
                return;
            }

            // Clears any running timer, so a reload restarts the full 30 seconds instead of
            // stacking timers.
            StopMonitor();

            _timer = new DispatcherTimer()
            {
                Interval = TimeSpan.FromMilliseconds(30000)
            };
            _timer.Tick += Timer_Tick;
            _timer.Start();
            _startMonitor = true;
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // Guards against a tick that arrives after StopMonitor has cleared the timer.
            if (_timer == null)
            {
                return;
            }

            // The timer is stopped first, so the error page is shown only once per stall.
            StopMonitor();
            ShowError();
        }

        private void StopMonitor()
        {
            if (_startMonitor)
            {
                _startMonitor = false;
            }

            if (_timer == null)
            {
                return;
            }

            // Detaching Tick and dropping the reference lets the next StartMonitor build a fresh
            // timer.
            _timer.Stop();
            _timer.Tick -= Timer_Tick;
            _timer = null;
        }

        public void RefreshView(object parameter)
        {
            if (parameter == null)
            {
                return;
            }

            Brush brush = Brushes.Black;
            string url;
            // A Tuple<object, object> means a URL plus a colour string and turns monitoring on.
            // Any other value is used as the URL through ToString, with monitoring off.
            if (parameter is Tuple<object, object> tuple)
            {
                url = tuple.Item1.ToString();
                try
                {
                    // Example: an Item2 of Red yields that brush. An unparsable string throws, is
                    // logged to the console, and black is kept.
                    brush = new BrushConverter().ConvertFromString(tuple.Item2.ToString()) as Brush;
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }

                if (brush == null)
                {
                    brush = Brushes.Black;
                }

                _needMonitor = true;
            }
            else
            {
                url = parameter.ToString();
                _needMonitor = false;
            }

            // A URL containing about.html removes and disposes the browser instead of navigating;
            // the next RefreshView creates a new one through InitBrowser.
            if (url.Contains("about.html"))
            {
                _url = "";
                if (_parentBorder != null)
                {
                    _parentBorder.Child = null;
                }

                if (_needMonitor)
                {
                    StopMonitor();
                }

                if (_chromiumWebBrowser != null)
                {
                    _chromiumWebBrowser.LoadError -= ChromiumWebBrowser_LoadError;
                    _chromiumWebBrowser.FrameLoadStart -= ChromiumWebBrowser_FrameLoadStart;
                    _chromiumWebBrowser.FrameLoadEnd -= ChromiumWebBrowser_FrameLoadEnd;
                    _chromiumWebBrowser.Dispose();
                    _chromiumWebBrowser = null;
                }

                return;
            }
          
            // Stored before InitBrowser sets the address, so the FrameLoadStart event it triggers
            // can match it.
            _url = url;
            InitBrowser(url,brush);
        }

        public void Dispose()
        {
            // Cleared first, so StartMonitor and ResponseData stop acting during teardown.
            _needMonitor = false;
            StopMonitor();
            _chromiumWebBrowser?.Dispose();
        }
    }
}
