// Stand-in for the CefSharp package (not served here): the interfaces, enums and event data that
// the plug-in's handlers and browser use, written from the plug-in's calls.
using System;
using System.Collections.Generic;
using System.Text;

namespace CefSharp
{
    /// <summary>
    /// Empty here, whereas CefSharp's IWebBrowser declares the browser's loading, navigation and
    /// script members, so nothing can be called through this type.
    /// </summary>
    public interface IWebBrowser
    {
    }

    public interface IFrame
    {
        string Url { get; }
    }

    public interface IBrowser
    {
        bool IsDisposed { get; }

        bool IsPopup { get; }

        IFrame MainFrame { get; }
    }

    public interface IContextMenuParams
    {
    }

    public interface IMenuModel
    {
    }

    public interface IRunContextMenuCallback
    {
    }

    /// <summary>
    /// This enum, CefEventFlags and WindowOpenDisposition declare no values, unlike their CefSharp
    /// namesakes, so only default (zero) can be passed, as the tests do.
    /// </summary>
    public enum CefMenuCommand
    {
    }

    public enum CefEventFlags
    {
    }

    public interface IContextMenuHandler
    {
        void OnBeforeContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model);

        bool OnContextMenuCommand(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, CefMenuCommand commandId, CefEventFlags eventFlags);

        void OnContextMenuDismissed(IWebBrowser browserControl, IBrowser browser, IFrame frame);

        bool RunContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model, IRunContextMenuCallback callback);
    }

    public enum WindowOpenDisposition
    {
    }

    public interface IPopupFeatures
    {
    }

    public interface IWindowInfo
    {
    }

    public interface IBrowserSettings
    {
    }

    public interface ILifeSpanHandler
    {
        bool DoClose(IWebBrowser chromiumWebBrowser, IBrowser browser);

        void OnAfterCreated(IWebBrowser chromiumWebBrowser, IBrowser browser);

        void OnBeforeClose(IWebBrowser chromiumWebBrowser, IBrowser browser);

        bool OnBeforePopup(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, string targetUrl, string targetFrameName,
            WindowOpenDisposition targetDisposition, bool userGesture, IPopupFeatures popupFeatures, IWindowInfo windowInfo, IBrowserSettings browserSettings,
            ref bool noJavascriptAccess, out IWebBrowser newBrowser);
    }

    public enum PostDataElementType
    {
        Empty,
        Bytes,
        File
    }

    public interface IPostDataElement
    {
        PostDataElementType Type { get; }

        byte[] Bytes { get; }
    }

    public static class PostDataElementExtensions
    {
        /// <summary>
        /// Decodes the element's bytes in the given charset, UTF-8 when none is given.
        /// </summary>
        public static string GetBody(this IPostDataElement element, string charSet = null)
        {
            var encoding = string.IsNullOrEmpty(charSet) ? Encoding.UTF8 : Encoding.GetEncoding(charSet);
            return encoding.GetString(element.Bytes ?? new byte[0]);
        }
    }

    public interface IPostData : IDisposable
    {
        IList<IPostDataElement> Elements { get; }
    }

    public interface IRequest
    {
        string Method { get; }

        IPostData PostData { get; }

        string GetCharSet();
    }

    public interface IResponse
    {
        int StatusCode { get; }
    }

    public interface IRequestCallback
    {
    }

    /// <summary>
    /// CefSharp also has ContinueAsync, which this stub leaves out.
    /// </summary>
    public enum CefReturnValue
    {
        Cancel,
        Continue
    }

    public interface IResourceRequestHandler
    {
        CefReturnValue OnBeforeResourceLoad(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, IRequestCallback callback);

        bool OnResourceResponse(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, IResponse response);
    }

    public interface IRequestHandler
    {
        IResourceRequestHandler GetResourceRequestHandler(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, bool isNavigation, bool isDownload,
            string requestInitiator, ref bool disableDefaultHandling);
    }

    public enum CefErrorCode
    {
        Aborted = -3
    }

    public class LoadErrorEventArgs : EventArgs
    {
        /// <summary>
        /// Takes only the error code, whereas CefSharp's constructor also takes the browser, frame,
        /// error text and failed url.
        /// </summary>
        public LoadErrorEventArgs(CefErrorCode errorCode)
        {
            ErrorCode = errorCode;
        }

        public CefErrorCode ErrorCode { get; }
    }

    public class FrameLoadStartEventArgs : EventArgs
    {
        public FrameLoadStartEventArgs(string url)
        {
            Url = url;
        }

        public string Url { get; }
    }

    public class FrameLoadEndEventArgs : EventArgs
    {
    }

    public class JavascriptResponse
    {
    }

    public class LoadUrlAsyncResponse
    {
    }

    /// <summary>
    /// Holds the .NET objects bound for JavaScript, by name; a name may be registered once.
    /// </summary>
    public class JavascriptObjectRepository
    {
        private readonly Dictionary<string, object> _objects = new Dictionary<string, object>();

        public void Register(string name, object objectToBind, bool isAsync, object options)
        {
            _objects.Add(name, objectToBind);
        }
    }
}
