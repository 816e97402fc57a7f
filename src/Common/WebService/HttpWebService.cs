namespace MovieMaker.Common.WebService
{
    public static class HttpWebService
    {
        /// <summary>
        /// The user agent of the program's HTTP requests.
        /// </summary>
        public static string UserAgent => "Mozilla/5.0 (Windows NT 10.0; Win64; x64) MovieMaker HttpRequest";
    }
}
