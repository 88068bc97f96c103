using System;
using System.Diagnostics;

namespace CommonLib.Generics
{
    public static class Logging
    {
        /// <summary>
        /// Writes the message, a text or an exception, with the time through Trace.
        /// </summary>
        public static void LogMessage(object message)
        {
            Trace.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + message);
        }
    }
}
