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
            Logger.GetInstance().Log(message);
        }
    }
}
