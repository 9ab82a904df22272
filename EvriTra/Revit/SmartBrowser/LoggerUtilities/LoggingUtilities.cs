namespace EvriTra.Revit.SmartBrowser.LoggerUtilities
{
    /// <summary>
    /// Writes errors and messages to the add-in's log (Logger).
    /// </summary>
    public static class LoggingUtilities
    {
        public static void WriteToLogFile(this Exception exception)
        {
            WriteToLogFile(exception?.ToString());
        }

        public static void WriteToLogFile(string message)
        {
            LoggerByDataTable.Add(message);
            Logger.GetInstance().Log(message);
        }

        /// <summary>
        /// Logs a message with the file it is about and, when given, the count of families read so
        /// far.
        /// </summary>
        public static void WriteToLogFile(string message, string filePath, int count = 0)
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
            WriteToLogFile(line);
        }

        /// <summary>
        /// Logs a message about a file, e.g. the file being opened.
        /// </summary>
        public static void WriteToLogFileMessage(string message, string filePath)
        {
            WriteToLogFile($"{message} {filePath}");
        }

        /// <summary>
        /// Logs the name of a family loaded into the project.
        /// </summary>
        public static void WriteEntryOfLoadedFamily(string entry)
        {
            WriteToLogFile(entry?.TrimEnd());
        }

        /// <summary>
        /// Starts a new log: the log file is deleted.
        /// </summary>
        public static void DeleteLogFile()
        {
            try
            {
                if (System.IO.File.Exists(Logger.GetInstance().FilePath))
                {
                    System.IO.File.Delete(Logger.GetInstance().FilePath);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Opens the log in the program the system shows text files with, if there is a log.
        /// </summary>
        /// <summary>
        /// Shows the log of the run (with the message written to it first, when there is one).
        /// </summary>
        public static void ShowCreatedLog(string message)
        {
            if (!string.IsNullOrEmpty(message))
            {
                WriteToLogFile(message);
            }
            ViewLogFile();
        }

        public static void ViewLogFile()
        {
            try
            {
                if (System.IO.File.Exists(Logger.GetInstance().FilePath))
                {
                    System.Diagnostics.Process.Start(Logger.GetInstance().FilePath);
                }
            }
            catch
            {
            }
        }
    }
}
