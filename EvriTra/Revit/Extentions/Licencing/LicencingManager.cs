namespace EvriTra.Revit.Extentions.Licencing
{
    public static class LicencingManager
    {
        /// <summary>
        /// Whether the About box offers its licence button.
        /// </summary>
        public static bool ShowLicButton = true;
    }
}
