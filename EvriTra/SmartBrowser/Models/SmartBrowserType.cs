/*
 * Names for the browser's editions, library kinds and tool features. None has an explicit value,
 * so each is numbered from zero in declaration order and no two share a number.
 */
namespace EvriTra.SmartBrowser.Models
{
    public enum SmartBrowserType
    {
        /// <summary>
        /// App has the value zero, so it is what a field of this type holds when it has not been
        /// assigned.
        /// </summary>
        App,
        Free,
        Simple,
        Distributor,
        Power,
        Pro,
        LibraryManager,
        // The editions and library kinds the add-ins and their menus tell apart.
        SmartBrowser,
        SmartBrowserFree,
        SmartBrowserPower,
        SmartBrowserPro,
        SmartBrowserOnline,
        LibraryLocal,
        LibraryNetwork,
        LibraryServer,
        Local,
        Company,
        Custom,
        Site,
        Revit,
        Family,
        FamilyAndType,
        FamilyWithDynamo,
        FastFamily,
        MyFamilies,
        PublicOnly,
        PublicAndProjects,
        CloudPublicOnly,
        YearBased,
        BIM_Server,
        BIM_ServerPremium,
        Team_Leader,
        Team_Member,
        Browser,
        BrowserCloud,
        BrowserCloudFree,
        BrowserViewer,
        BrowserRevitPro,
        CloudRevitPro,
        CloudLibraryCollaborator,
        Placement,
        Annotation,
        ParameterSetter,
        ENTIRE_LIBRARY,
        ManageComponents,
        OneClickDownloader,
        Nortazo,
        MainBrowser,
        /// <summary>
        /// Inserting a value anywhere above shifts the number of every value after it, including
        /// this one. That matters wherever these values are stored as integers.
        /// </summary>
        Unknown
    }
}
