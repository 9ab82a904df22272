using System;
using System.IO;

namespace EvriTra.Revit.SmartBrowser.LoggerUtilities
{
    /// <summary>
    /// Appends time-stamped lines to the add-in's log file (SBGlobalConstants.logFile). Logging
    /// never throws.
    /// </summary>
    public static class LoggingUtilities
    {
        /// <summary>
        /// Logs a message, with the file it is about and the count of families read so far when
        /// given.
        /// </summary>
        public static void WriteToLogFile(string message, string filePath = "", int count = 0)
        {
            var line = message;
            if (!string.IsNullOrEmpty(filePath))
            {
                line += " | " + filePath;
            }
            if (count > 0)
            {
                line += " | " + count;
            }
            Append(line);
        }

        public static void WriteToLogFile(Exception exception)
        {
            Append(exception?.ToString());
        }

        /// <summary>
        /// Logs a message about a file, e.g. the file being opened.
        /// </summary>
        public static void WriteToLogFileMessage(string message, string filePath)
        {
            Append($"{message} {filePath}");
        }

        /// <summary>
        /// Opens the log file in the program the system shows text files with, if there is a log.
        /// </summary>
        public static void ViewLogFile()
        {
            try
            {
                if (File.Exists(SBGlobalConstants.logFile))
                {
                    System.Diagnostics.Process.Start(SBGlobalConstants.logFile);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Starts a new log: the log file is deleted.
        /// </summary>
        public static void DeleteLogFile()
        {
            try
            {
                if (File.Exists(SBGlobalConstants.logFile))
                {
                    File.Delete(SBGlobalConstants.logFile);
                }
            }
            catch
            {
            }
        }

        private static void Append(string line)
        {
            LoggerByDataTable.Add(line);
            try
            {
                var logFile = SBGlobalConstants.logFile;
                var directory = Path.GetDirectoryName(logFile);
                if (!string.IsNullOrEmpty(directory))
                {
                    Directory.CreateDirectory(directory);
                }
                File.AppendAllText(logFile, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {line}{Environment.NewLine}");
            }
            catch
            {
            }
        }
    }
}
