namespace EvriTra.Utilities
{
    /// <summary>
    /// Records the errors no one handled in this application domain; after one, commands do not start.
    /// </summary>
    public static class GlobalErrorHandler
    {
        private static readonly List<Exception> Errors = new List<Exception>();

        static GlobalErrorHandler()
        {
            AppDomain.CurrentDomain.UnhandledException += (sender, e) =>
            {
                lock (Errors) Errors.Add(e.ExceptionObject as Exception);
            };
        }

        public static bool HaveGlobalErrors()
        {
            lock (Errors) return Errors.Count > 0;
        }
    }
}
