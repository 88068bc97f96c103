using System;
using CommonLib.Generics;

namespace CommonLib.Log
{
    public static class LogManager
    {
        public static ILog GetLogger(string name)
        {
            return new Logger(name);
        }

        /// <summary>
        /// Writes each message with the logger's name and level.
        /// </summary>
        private class Logger : ILog
        {
            private readonly string name;

            public Logger(string name)
            {
                this.name = name;
            }

            public void Warn(object message, Exception exception)
            {
                this.Write("WARN", message + " " + exception);
            }

            /// <summary>
            /// Arguments that the format does not name are appended, so an exception passed after a
            /// plain text is not lost.
            /// </summary>
            public void WarnFormat(string format, params object[] args)
            {
                string message = string.Format(format, args);
                if (format.IndexOf('{') < 0 && args.Length > 0)
                    message += " " + string.Join(" ", args);
                this.Write("WARN", message);
            }

            private void Write(string level, string message)
            {
                Logging.LogMessage(level + " " + this.name + ": " + message);
            }
        }
    }
}
