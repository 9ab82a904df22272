using EvriTra.Utilities.AppDomainUtils;
using System.IO;

namespace EvriTra.Revit.SmartBrowser.LoggerUtilities
{
    /// <summary>
    /// Appends errors and messages, with their time, to the add-in's log file in its application data folder.
    /// </summary>
    public static class LoggingUtilities
    {
        public const string LogFileName = "Log.txt";

        public static void WriteToLogFile(this Exception exception)
        {
            WriteToLogFile(exception?.ToString());
        }

        public static void WriteToLogFile(string message)
        {
            try
            {
                File.AppendAllText(ApplicationData.GetFileName(LogFileName), DateTime.Now.ToString("s") + " " + message + Environment.NewLine);
            }
            catch (Exception)
            {
            }
        }
    }
}
