/*
 * Reports network activity through a callback without changing any request. Successful responses
 * and POST bodies are passed to the callback, and every request is allowed to continue.
 */
using System;
using CefSharp;
using CefSharp.Handler;

namespace MovieMaker.Plugin.Plugins.ChromiumWebPlugin
{
    public class CustomResourceRequestHandler: ResourceRequestHandler
    {
        private readonly Action<string> _receiveDataAction;

        public CustomResourceRequestHandler(Action<string> responseAction)
        {
            _receiveDataAction = responseAction;
        }

        protected override bool OnResourceResponse(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, IResponse response)
        {
            // Only an exact 200 status counts; redirects, 204 and errors do not. An empty string
            // is passed as the message.
            if (response.StatusCode == 200)
            {
                _receiveDataAction?.Invoke("");
            }

            return base.OnResourceResponse(chromiumWebBrowser, browser, frame, request, response);
        }

        protected override CefReturnValue OnBeforeResourceLoad(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, IRequestCallback callback)
        {
            if (request.Method == "POST")
            {
                if (_receiveDataAction != null)
                {
                    // The post data is disposed when done, and a POST without a body proceeds
                    // unreported.
                    using (var postData = request.PostData)
                    {
                        if (postData == null)
                        {
                            return CefReturnValue.Continue;
                        }

                        // Each in-memory byte element is decoded with the request's character set
                        // and reported separately. File elements are skipped, so a multi-part body
                        // can invoke the callback several times.
                        var charSet = request.GetCharSet();
                        foreach (var postDataElement in postData.Elements)
                        {
                            if (postDataElement.Type == PostDataElementType.Bytes)
                            {
                                var body = postDataElement.GetBody(charSet);
                                _receiveDataAction(body);
                            }
                        }
                    }
                }
            }

            return CefReturnValue.Continue;
        }
    }
}
