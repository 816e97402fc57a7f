/*
 * Drives the plug-in's handlers through their CefSharp interfaces, with fakes for requests and
 * responses and null for browsers, frames and callbacks. CustomRequestHandler gets _reports.Add as
 * its report callback, so each test reads what was reported from that list.
 */
using System.Collections.Generic;
using System.Text;
using CefSharp;
using MovieMaker.Plugin.Plugins.ChromiumWebPlugin;
using Xunit;

namespace MovieMaker.Plugin.Tests
{
    public class HandlerTests
    {
        /// <summary>
        /// xUnit makes a new instance per test, so this list starts empty in each.
        /// </summary>
        private readonly List<string> _reports = new List<string>();

        /// <summary>
        /// Asks the request handler for a resource handler, as the renderer does for each request.
        /// </summary>
        private IResourceRequestHandler ResourceHandler()
        {
            IRequestHandler requestHandler = new CustomRequestHandler(_reports.Add);
            var disableDefaultHandling = false;
            return requestHandler.GetResourceRequestHandler(null, null, null, null, true, false, null, ref disableDefaultHandling);
        }

        [Fact]
        public void PostBodyBytesAreReportedAsTextInTheRequestCharSet()
        {
            var postData = new FakePostData();
            // UTF-16 bytes with a non-ASCII letter: the expected text comes back only if the body
            // is decoded in the request's char set.
            postData.Elements.Add(new FakePostDataElement { Type = PostDataElementType.Bytes, Bytes = Encoding.Unicode.GetBytes("name=ä") });
            postData.Elements.Add(new FakePostDataElement { Type = PostDataElementType.File, Bytes = Encoding.Unicode.GetBytes("file") });
            postData.Elements.Add(new FakePostDataElement { Type = PostDataElementType.Bytes, Bytes = Encoding.Unicode.GetBytes("id=2") });
            var request = new FakeRequest { Method = "POST", PostData = postData, CharSet = "utf-16" };

            Assert.Equal(CefReturnValue.Continue, ResourceHandler().OnBeforeResourceLoad(null, null, null, request, null));
            // Only the Bytes elements are reported, in order; the File element is left out.
            Assert.Equal(new[] { "name=ä", "id=2" }, _reports);
            // The handler must dispose the post data it read.
            Assert.True(postData.Disposed);
        }

        [Fact]
        public void RequestsWithoutPostBodyContinueUnreported()
        {
            var handler = ResourceHandler();
            var bytes = new FakePostDataElement { Type = PostDataElementType.Bytes, Bytes = Encoding.UTF8.GetBytes("q=1") };
            var getData = new FakePostData();
            getData.Elements.Add(bytes);

            // A POST with null PostData continues without a report.
            Assert.Equal(CefReturnValue.Continue, handler.OnBeforeResourceLoad(null, null, null, new FakeRequest { Method = "POST" }, null));
            // A GET carrying a body is not reported either.
            Assert.Equal(CefReturnValue.Continue, handler.OnBeforeResourceLoad(null, null, null, new FakeRequest { Method = "GET", PostData = getData }, null));
            Assert.Empty(_reports);
        }

        [Fact]
        public void OnlyStatus200ResponsesAreReported()
        {
            var handler = ResourceHandler();

            Assert.False(handler.OnResourceResponse(null, null, null, null, new FakeResponse { StatusCode = 404 }));
            Assert.Empty(_reports);
            // Both responses give false; only the 200 one is reported, as an empty string.
            Assert.False(handler.OnResourceResponse(null, null, null, null, new FakeResponse { StatusCode = 200 }));
            Assert.Equal(new[] { "" }, _reports);
        }

        [Fact]
        public void PopupsAreCancelled()
        {
            ILifeSpanHandler handler = new CefLifeSpanHandler();
            var noJavascriptAccess = false;

            // True cancels the popup, and no new browser is handed back.
            Assert.True(handler.OnBeforePopup(null, null, null, "mailto:someone@example.com", null, default, true, null, null, null,
                ref noJavascriptAccess, out var newBrowser));
            Assert.Null(newBrowser);
        }

        [Fact]
        public void ContextMenuIsClaimed()
        {
            IContextMenuHandler handler = new BrowserMenuHandler();

            // True from both calls claims the menu and its commands, so CefSharp shows no default
            // menu and runs no default action.
            Assert.True(handler.RunContextMenu(null, null, null, null, null, null));
            Assert.True(handler.OnContextMenuCommand(null, null, null, null, default, default));
        }
    }
}
