using EvriTra.Utilities.AppDomainUtils;

namespace EvriTra.Revit.SmartBrowser.XMLDataClases
{
    public class BrowserOptionsFormSettings
    {
        #region Properties
        /// <summary>
        /// These initializers are the defaults used when Open finds no settings file.
        /// </summary>
        public bool UpdateThumbnail = true;
        public bool DeleteBackups = true;
        #endregion

        #region Constructors
        public BrowserOptionsFormSettings() { }
        #endregion

        #region Methodes
        /// <summary>
        /// Opens the browser options settings file
        /// </summary>
        /// <returns></returns>
        public static BrowserOptionsFormSettings Open()
        {
            // The as-cast gives null when nothing is read or the object is another type, and both
            // cases fall back to defaults below.
            BrowserOptionsFormSettings result = ApplicationData.DeserializeXml(typeof(BrowserOptionsFormSettings), SBGlobalConstants.File_BrowserOptionsFormSetting) as BrowserOptionsFormSettings;
            // Settings file does not exist
            if (result == null) { result = new BrowserOptionsFormSettings(); }
            return result;
        }

        /// <summary>
        /// Saves the browser options settings file
        /// </summary>
        public void Save()
        {
            ApplicationData.SerializeXml(this, SBGlobalConstants.File_BrowserOptionsFormSetting);
        }
        #endregion
    }
}
