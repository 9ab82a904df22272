using System;
using System.IO;
using EvriTra.Utilities.AppDomainUtils;

namespace EvriTra.Revit.SmartBrowser.LoggerUtilities
{
    /// <summary>
    /// The add-in's log: lines appended to Log.txt in its application data folder.
    /// </summary>
    public class Logger
    {
        private static Logger _instance;

        public static Logger GetInstance()
        {
            return _instance ??= new Logger();
        }

        public string FilePath => ApplicationData.GetFilePath("Log.txt");

        /// <summary>
        /// A log that cannot be written loses the line; the caller goes on.
        /// </summary>
        public void Log(string message)
        {
            try
            {
                File.AppendAllText(FilePath, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {message}{Environment.NewLine}");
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
