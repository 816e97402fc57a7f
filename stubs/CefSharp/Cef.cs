// Stand-in for the CefSharp package (not served here): settings and start-up, written from the
// plug-in's calls. No Chromium runs behind it.
using System;

namespace CefSharp
{
    public enum CefRuntimeStyle
    {
        Default,
        Chrome
    }

    public static class CefSharpSettings
    {
        public static object Proxy { get; set; }

        public static bool WcfEnabled { get; set; }

        public static CefRuntimeStyle RuntimeStyle { get; set; }

        public static bool SubprocessExitIfParentProcessClosed { get; set; }
    }

    public class CefSettings
    {
        public uint BackgroundColor { get; set; }

        public bool ChromeRuntime { get; set; }

        public string RootCachePath { get; set; }

        public string CachePath { get; set; }

        public string UserAgent { get; set; }
    }

    public static class Cef
    {
        private static bool _initialized;

        /// <summary>
        /// Packs the channels into one ARGB value, alpha in the highest byte.
        /// </summary>
        public static uint ColorSetARGB(uint a, uint r, uint g, uint b)
        {
            return (a << 24) | (r << 16) | (g << 8) | b;
        }

        /// <summary>
        /// May run once per process; a second call throws.
        /// </summary>
        public static bool Initialize(CefSettings settings, bool performDependencyCheck)
        {
            if (_initialized)
            {
                throw new InvalidOperationException("Cef.Initialize may only be called once per process.");
            }

            _initialized = true;
            return true;
        }
    }
}
