using System;

namespace CommonLib.Log
{
    /// <summary>
    /// A named logger; what it writes goes through Logging.
    /// </summary>
    public interface ILog
    {
        void Warn(object message, Exception exception);

        void WarnFormat(string format, params object[] args);
    }
}
