using System;
using System.IO;

namespace SharedClasses
{
    /// <summary>
    /// Appends timestamped lines to the log file in the app's data folder. A message is a composite
    /// format; when its arguments do not fit, the text and the arguments are written as they are,
    /// so logging never throws.
    /// </summary>
    public static class Logging
    {
        private static readonly object logLock = new object();

        public static string Logfile
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "log.txt"); }
        }

        public static void LogDebug(string format, params object[] args)
        {
            Write("DEBUG", format, args);
        }

        public static void LogInfo(string format, params object[] args)
        {
            Write("INFO", format, args);
        }

        public static void LogWarning(string format, params object[] args)
        {
            Write("WARN", format, args);
        }

        public static void LogError(string format, params object[] args)
        {
            Write("ERROR", format, args);
        }

        public static void LogError(Exception ex)
        {
            Write("ERROR", "{0}", new object[] { ex });
        }

        public static void LogError(Exception ex, string message)
        {
            Write("ERROR", "{0}: {1}", new object[] { message, ex });
        }

        /// <summary>
        /// The whole log, or an empty string when there is none yet.
        /// </summary>
        public static string ReadLog()
        {
            lock (logLock)
            {
                return File.Exists(Logfile) ? File.ReadAllText(Logfile) : string.Empty;
            }
        }

        private static void Write(string level, string format, object[] args)
        {
            string message = format ?? string.Empty;
            if (args != null && args.Length > 0)
            {
                try
                {
                    message = string.Format(message, args);
                }
                catch (FormatException)
                {
                    message = message + " " + string.Join(" ", args);
                }
            }
            try
            {
                lock (logLock)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(Logfile));
                    File.AppendAllText(Logfile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + level + " " + message + "\n");
                }
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
    }
}
