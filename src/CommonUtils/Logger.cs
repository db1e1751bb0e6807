/*
 * Writes timestamped lines to a single log file in TEMP through one lazily created instance, and
 * can echo them to the console. The file name joins the application domain's friendly name with a
 * timestamp down to ten-thousandths of a second. The level is written into each line but filters
 * nothing.
 */
using System;
using System.IO;

namespace CommonUtils
{
    public enum LogLevel
    {
        None = 0,
        Standard = 1,
        Verbose = 2,
        Debug = 3,
        Error = 4
    }

    public class Logger
    {
        public string LogFilePath
        {
            get { return m_logFilePath; }

            set
            {
                // An existing log file is moved to the new path, so the lines already logged
                // follow it; File.Move throws if a file is already there.
                lock (this)
                {
                    if (File.Exists(m_logFilePath))
                    {
                        File.Move(m_logFilePath, value);
                    }

                    m_logFilePath = value;
                }
            }
        }

        public bool WriteToConsole { get; set; }

        private string m_logFilePath = Path.Combine(
            Environment.GetEnvironmentVariable("TEMP"),
            AppDomain.CurrentDomain.FriendlyName + "_" + GetTimestamp(DateTime.Now) + ".log");

        private static readonly Lazy<Logger> lazyInstance = new Lazy<Logger>(() => new Logger());

        /// <summary>
        /// Gets the Instance object.
        /// </summary>
        public static Logger Instance
        {
            get { return lazyInstance.Value; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        private Logger()
        {
            // The field initializer has already set the path, so an older file of that exact name
            // is deleted and the run starts with an empty log.
            if (File.Exists(LogFilePath))
            {
                File.Delete(LogFilePath);
            }
        }

        private static string GetTimestamp(DateTime value)
        {
            return value.ToString("yyyyMMddHHmmssffff");
        }

        public void Log(LogLevel level, string msg)
        {
            try
            {
                if (msg != null)
                {
                    string s = DateTime.Now + " : [" + level + "] " + msg;
                    // Each line ends with CRLF; a null message writes nothing, and any I/O failure
                    // goes to the console instead of propagating.
                    File.AppendAllText(LogFilePath, s + "\r\n");

                    if (WriteToConsole)
                    {
                        Console.WriteLine(s);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        public void Log(LogLevel level, Exception ex)
        {
            try
            {
                // ex.ToString() adds the exception type and stack trace to the message.
                Log(level, ex.ToString());
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }
    }
}
