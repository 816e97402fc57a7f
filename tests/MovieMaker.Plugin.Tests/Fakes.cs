/*
 * Settable fakes of the CefSharp request, post data and response interfaces, so a test can build a
 * request by hand and pass it straight to a handler.
 */
using System.Collections.Generic;
using CefSharp;

namespace MovieMaker.Plugin.Tests
{
    internal class FakeRequest : IRequest
    {
        public string Method { get; set; }

        public IPostData PostData { get; set; }

        public string CharSet { get; set; }

        public string GetCharSet()
        {
            return CharSet;
        }
    }

    internal class FakePostData : IPostData
    {
        public IList<IPostDataElement> Elements { get; } = new List<IPostDataElement>();

        /// <summary>
        /// Set by Dispose, so a test can check that the post data was disposed after it was read.
        /// </summary>
        public bool Disposed { get; private set; }

        public void Dispose()
        {
            Disposed = true;
        }
    }

    internal class FakePostDataElement : IPostDataElement
    {
        public PostDataElementType Type { get; set; }

        public byte[] Bytes { get; set; }
    }

    internal class FakeResponse : IResponse
    {
        public int StatusCode { get; set; }
    }
}
