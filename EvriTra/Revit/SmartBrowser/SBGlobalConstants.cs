using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using EvriTra.SmartBrowser;

namespace EvriTra.Revit.SmartBrowser
{
    /// <summary>
    /// All global constants used in FamilyBrowser
    /// </summary>
    public class SBGlobalConstants
    {
        public static string XML_Version = "5.0";

        #region Files and Folders
        public static string File_SavedJobs = "SavedJobs.xml";
        public static string Folder_MultiConfig = "MF";
        public static string Folder_SortFilter = @"MF\_SFS";
        public static string Folder_History = "History";
        public static string File_SelectedParametersTMP = "tmpSelectedParameters.xml";

        public static string Folder_CurrentMultiConfig = Folder_MultiConfig;
        public static string Folder_CurrentSortFilter = Folder_SortFilter;

        public static string File_temporarySharedParametersFile = "tmp_sharedParameters.txt";

        // Names the editor gives a family-owned parameter (ParameterData.Type) and the parameter a
        // type's family-owned values are edited under (ParameterData.Name).
        public const string Family_Button_Family = "Family";
        public const string Family_Button_Editable = "Editable";
        public static string File_RenameConfigurations = "RenameConfiguration.xml";

        public const string File_FamilyBrowserConfigurationSettings = "FamilyBrowserConfigurationSettings.xml";
        public const string File_FamiliesXML = "FamilyParameters.xml";
        public const string File_SelectedParametersSubCategoryDataFile = "SubCategorySelectedParameters.xml";
        public const string File_SelectedParametersSharedParameterCreationDataFile = "SharedParameterCreationSelectedParameters.xml";
        public const string File_SubCategoryDataConfigurationDataFile = "_SubCategoryConfigurationData.xml";
        public const string File_SharedParameterCreationConfigurationDataFile = "_SharedParameterCreationConfigurationData.xml";
        public const string File_SharedParametersSelectedRowsFile = "CreatedSharedParametersFile.xml";
        public const string File_DataLoadConfigurationFile = "SubCategoriesConfiguration.xml";
        public const string File_XMLDataLoadConfigurationFile = "XMLDataLoadConfiguration.xml";
        public const string File_XMLDataLoadConfigurationCompanyFile = "XMLCompanyDataLoadConfiguration.xml";
        public const string File_XMLDataLocationFile = "XMLDataLocationFile.xml";
        public const string File_BrowserOptionsFormSetting = "BrowserOptionsFormSettings.xml";
        public const string File_SharedParametersLocationsFile = "SharedParametersLocationsConfigurationFile.xml";
        public const string File_GeneralConfigurationFile = "GeneralConfigurationFile.xml";
        public const string File_UserCredentialsFile = "UserCredentials.xml";
        #endregion

        #region Column Names
        public static string ColumnName_GUID = "AGAGUID";
        public static string ColumnName_AGAOriginalFamily = "AGAOriginalFamily";
        public static string ColumnName_AGACurrentFamilyTypeInfo = "AGACurrentFamily";
        public static string ColumnName_AGAoType = "AGAoType";
        public static string ColumnName_AGAFamilyParameters = "AGAFamilyParameters";
        public static string ColumnName_ParametrName = "ParameterName";
        public static string ColumnName_FullPath = "FullPath";
        public static string ColumnName_PngPath = "PngPath";
        public static string ColumnName_DwfxPath = "DwfxPath";
        public static string ColumnName_Path = "Path";
        public static string ColumnName_Category = "Category";
        public static string ColumnName_FamilyName = "Family";
        public static string ColumnName_InsertType = "InsertType";
        public static string ColumnName_UnitSystem = "UnitSystem";
        public static string ColumnName_OmniClassTitle = Autodesk.Revit.DB.LabelUtils.GetLabelFor(EvriTra.ElementUtils.ParameterUtilsAc.GetClassificationDescription());
        public static string ColumnName_TypeName = htmlInnerText_Type;
        public static string ColumnName_RearrangeParams = Ac.Mui.Localization.GetString("globalCaptionRearrangeParameters").Replace(" ", System.Environment.NewLine);
        public static string ColumnName_Select = "Select";
        public static string ColumnName_OriginalFileName = Ac.Mui.Localization.GetString("column_OriginalFileName");
        public static string ColumnName_JobName = "Job Name";
        public static string ColumnName_Name = Ac.Mui.Localization.GetString("column_Name");
        public static string ColumnName_JobFolder = "JobFolder";
        public static string ColumnName_OriginailFilePath = "OriginalFilePath";
        public static string ColumnName_ModificationRunDate = Ac.Mui.Localization.GetString("column_ModificationRunDate");
        public static string ColumnName_Date = Ac.Mui.Localization.GetString("column_Date");
        public static string ColumnName_SavedJob = "SavedJobObject";

        public static string ColumnName_FullPathSort = "FullPath";
        public static string ColumnName_ValueSort = "Value";
        public static string ColumnName_FilesSort = "Files";

        public static string variable_IsDefault = "IsDefault";

        /// <summary>
        /// Prefix for multiconfiguration settings for subcategories
        /// </summary>
        public static string Prefix_sp_ = "sp_";

        /// <summary>
        /// Prefix for multiconfiguration settings for shared paramaters
        /// </summary>
        public static string Prefix_sg_ = "sg_";

        /// <summary>
        /// Prefix for multiconfiguration settings grouping
        /// </summary>
        public static string Prefix_grouping_ = "grouping_";

        /// <summary>
        /// Postfix for multiconfiguration settings for subcategories
        /// </summary>
        public static string Prefix__sp = "_sp";
        /// <summary>
        /// Postfix for multiconfiguration settings for shared paramaters
        /// </summary>
        public static string Prefix__sg = "_sg";
        /// <summary>
        /// Postfix for multiconfiguration settings for sort and filter
        /// </summary>
        public static string Prefix__sfs = "_sfs";

        #endregion

        public static string InitialDirectory = Utilities.AppDomainUtils.ApplicationData.GetFolderPath(Properties.Resources.ApplicationData_ProductG90, Properties.Resources.ApplicationData_SubProductG90);

        #region Parameters
        public static string ParameterName_Manufacturer = "Manufacturer";
        public static string ParameterName_Version = "SmartRevit_Versie";
        public static string ParameterValue_Version = "2012.1";
        public static string ParameterName_UpdateDate = "Datum_Gewijzigd";
        #endregion

        #region Sub Category Files
        public static string txtCategoryName = "CategoryName";
        public static string txtSubCategoryName = "SubCategoryName";
        public static string txtLineWeight = "LineWeight";
        public static string txtIsCuttable = "IsCuttable";
        public static string txtLineColor = "LineColor";
        public static string txtMaterial = "Material";
        public static string txtSelected = "Selected";
        public static string txtLineWeightForCut = "LineWeightForCut";

        /// <summary>
        /// It returns the string to bound the DataGridView Columns Header
        /// </summary>
        /// <param name="parameterName"></param>
        /// <returns></returns>
        internal static string GetColumnName(string parameterName)
        {
            switch (parameterName.ToLower())
            {
                case "categoryname":
                    return Ac.Mui.Localization.GetString("globalCaptionCategoryName");
                case "subcategoryname":
                    return Ac.Mui.Localization.GetString("globalCaptionSubCategoryName");
                case "lineweight":
                    return Ac.Mui.Localization.GetString("globalCaptionLineWeight");
                case "iscuttable":
                    return Ac.Mui.Localization.GetString("globalCaptionIsCuttable");
                case "lineweightforcut":
                    return Ac.Mui.Localization.GetString("globalCaptionLineWeightForCut");
                case "linecolor":
                    return Ac.Mui.Localization.GetString("globalCaptionLineColor");
                case "material":
                    return Ac.Mui.Localization.GetString("globalCaptionMaterial");
                case "selected":
                    return Ac.Mui.Localization.GetString("globalCaptionSelected");
                default:
                    return parameterName;
            }
        }

        /// <summary>
        /// It returns the string to bounf the DataGridView Columns Header in the Global Captions File
        /// </summary>
        /// <param name="parameterName"></param>
        /// <returns></returns>
        internal static string GetGlobalCaptionName(string parameterName)
        {
            switch (parameterName.ToLower())
            {
                case "categoryname":
                    return "globalCaptionCategoryName";
                case "subcategoryname":
                    return "globalCaptionSubCategoryName";
                case "lineweight":
                    return "globalCaptionLineWeight";
                case "iscuttable":
                    return "globalCaptionIsCuttable";
                case "lineweightforcut":
                    return "globalCaptionLineWeightForCut";
                case "linecolor":
                    return "globalCaptionLineColor";
                case "material":
                    return "globalCaptionMaterial";
                case "selected":
                    return "globalCaptionSelected";
                default:
                    return parameterName;
            }
        }
        internal static string GettxtName(string parameterName)
        {
            switch (parameterName.ToLower())
            {
                case "globalcaptioncategoryname":
                    return "CategoryName";
                case "globalcaptionsubcategoryname":
                    return "SubCategoryName";
                case "globalcaptionlineweight":
                    return "LineWeight";
                case "globalcaptioniscuttable":
                    return "IsCuttable";
                case "globalcaptionlineweightforcut":
                    return "LineWeightForCut";
                case "globalcaptionlinecolor":
                    return "LineColor";
                case "globalcaptionmaterial":
                    return "Material";
                case "globalcaptionselected":
                    return "Selected";
                default:
                    return parameterName;
            }
        }
        #endregion

        #region Objects and files
        public const string File_templatefile = "tmpForLoading.rvt";
        /// <summary>
        /// Loading the Metric library
        /// </summary>
        public static string libraryName = "Metric";
        public static string s = System.IO.Path.Combine(EvriTra.Revit.Extentions.Utilities.LibraryUtilities.GetInstalledLibraryLocation(CurrentComponent.InstalledComponent?.LibraryLocation), libraryName);
        public static string FilePath_RfaTemplate = System.IO.Path.Combine(s, File_templatefile);
        #endregion

        #region Paths
        public static string ApplicationDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        /// <summary>
        /// Other path - Out side GlobalApp folders
        /// </summary>
        public static string folderPath = ApplicationDataPath;

        public static string fullPathTemplateToCopy = Utilities.AppDomainUtils.ApplicationData.GetFilePath(File_templatefile);

        public static string logFile = Utilities.AppDomainUtils.ApplicationData.GetFilePath(Properties.Resources.SmartBrowser_LogFile);
        #endregion

        #region SmartBrowser
        public static string treeRootFamilies = Ac.Mui.Localization.GetString("globalCaptionCatalogFamilies");
        public static string ColumnHeaderName_CategoryName = Ac.Mui.Localization.GetString("globalCaptionCategoryName");
        public static string ColumnHeaderName_Selected = Ac.Mui.Localization.GetString("globalCaptionSelected");
        #endregion

        #region Search Patterns
        /// <summary>
        /// string constant from the .resx file
        /// </summary>
        public static string FamilyName = Ac.Mui.Localization.GetString("comboBoxItemSearchFamilyName");
        /// <summary>
        /// string constant from the .resx file
        /// </summary>
        public static string FamilyType = Ac.Mui.Localization.GetString("comboBoxItemSearchFamilyType");
        /// <summary>
        /// string constant from the .resx file
        /// </summary>
        public static string ParameterName = Ac.Mui.Localization.GetString("comboBoxItemSearchParameterName");
        /// <summary>
        /// string constant from the .resx file
        /// </summary>
        public static string ParameterValue = Ac.Mui.Localization.GetString("comboBoxItemSearchParameterValue");
        /// <summary>
        /// string constant from the .resx file
        /// </summary>
        public static string VersionValue = Ac.Mui.Localization.GetString("columnHeaderVersion");
        /// <summary>
        /// string constant from the .resx file
        /// </summary>
        public static string equals = Ac.Mui.Localization.GetString("comboBoxItemSearchEquals");
        /// <summary>
        /// string constant from the .resx file
        /// </summary>
        public static string doesNotEqual = Ac.Mui.Localization.GetString("comboBoxItemSearchDoesNotEqual");
        /// <summary>
        /// string constant from the .resx file
        /// </summary>
        public static string isGreaterThan = Ac.Mui.Localization.GetString("comboBoxItemSearchIsGreaterThan");
        /// <summary>
        /// string constant from the .resx file
        /// </summary>
        public static string isGreaterThanOrEqualsTo = Ac.Mui.Localization.GetString("comboBoxItemSearchIsGreaterThanOrEqualsTo");
        /// <summary>
        /// string constant from the .resx file
        /// </summary>
        public static string isLessThan = Ac.Mui.Localization.GetString("comboBoxItemSearchIsLessThan");
        /// <summary>
        /// string constant from the .resx file
        /// </summary>
        public static string isLessThanOrEqualsTo = Ac.Mui.Localization.GetString("comboBoxItemSearchIsLessThanOrEqualsTo");
        /// <summary>
        /// string constant from the .resx file
        /// </summary>
        public static string contains = Ac.Mui.Localization.GetString("comboBoxItemSearchContains");
        /// <summary>
        /// string constant from the .resx file
        /// </summary>
        public static string doesNotContain = Ac.Mui.Localization.GetString("comboBoxItemSearchDoesNotContain");
        /// <summary>
        /// string constant from the .resx file
        /// </summary>
        public static string beginsWith = Ac.Mui.Localization.GetString("comboBoxItemSearchBeginsWith");
        /// <summary>
        /// string constant from the .resx file
        /// </summary>
        public static string doesNotBeginWith = Ac.Mui.Localization.GetString("comboBoxItemSearchDoesNotBeginWith");
        /// <summary>
        /// string constant from the .resx file
        /// </summary>
        public static string endsWith = Ac.Mui.Localization.GetString("comboBoxItemSearchEndsWith");
        /// <summary>
        /// string constant from the .resx file
        /// </summary>
        public static string doesNotEndWith = Ac.Mui.Localization.GetString("comboBoxItemSearchDoesNotEndWith");
        #endregion

        #region "FAMILY"
        #region SmartBrowser
        /// <summary>
        /// string constant as root element from the internet source
        /// </summary>
        public const string treeRootFamiliesWeb = "CGTRADER Families";
        /// <summary>
        /// string constant as empty element from the internet source
        /// </summary>
        public const string treeChildEmpty = "<Empty>";
        #endregion

        #region "Web"
        /// <summary>
        /// string constant from the internet source
        /// </summary>
        public const string ImageLocation = "http://www.cgtrader.com/out/pictures/master/1/";
        /// <summary>
        /// string constant from the internet source
        /// </summary>
        public const string ItemToByLink = "http://www.cgtrader.com/index.php?cl=details&anid=";
        /// <summary>
        /// string constant from the internet source
        /// </summary>
        public const string htmlInnerText_Type = "Type";
        /// <summary>
        /// string constant from the internet source
        /// </summary>
        public const string htmlInnerText_TypeForRead = "<th>type</th>";
        /// <summary>
        /// string constant from the internet source
        /// </summary>
        public const string htmlAlignLeft = "left";
        /// <summary>
        /// string constant from the internet source
        /// </summary>
        public const string htmlAlignCenter = "center";
        /// <summary>
        /// string constant from the internet source
        /// </summary>
        public const string htmlTh = "th";
        /// <summary>
        /// string constant from the internet source
        /// </summary>
        public const string htmlTd = "td";

        /// <summary>
        /// string constant from the internet source
        /// </summary>
        public static string ColumnName_Version = Ac.Mui.Localization.GetString("columnHeaderVersion");
        /// <summary>
        /// string constant from the internet source
        /// </summary>
        public static string ColumnName_Price = Ac.Mui.Localization.GetString("comboBoxItemSearchPrice");
        /// <summary>
        /// string constant from the internet source
        /// </summary>
        public static string ColumnName_Description = Ac.Mui.Localization.GetString("labelDescription");
        /// <summary>
        /// string constant from the internet source
        /// </summary>
        public static string ColumnName_Seller = Ac.Mui.Localization.GetString("columnHeaderSeller");
        /// <summary>
        /// string constant from the internet source
        /// </summary>
        public static string ColumnName_Manufacturer = Ac.Mui.Localization.GetString("labelManufacturer");

        /// <summary>
        /// string constant from the internet source
        /// </summary>
        public static string AllCategories = Ac.Mui.Localization.GetString("comboBoxItemAllCategories");
        /// <summary>
        /// string constant from the internet source
        /// </summary>
        public static string SmartModelling = Ac.Mui.Localization.GetString("comboBoxItemSmartModelling");
        /// <summary>
        /// string constant from the internet source
        /// </summary>
        public static string FastDocumentation = Ac.Mui.Localization.GetString("comboBoxItemFastDocumentation");
        /// <summary>
        /// string constant from the internet source
        /// </summary>
        public static string BimTreeManager = Ac.Mui.Localization.GetString("comboBoxItemBimTreeManager");
        /// <summary>
        /// string constant from the internet source
        /// </summary>
        public static string SmartAssemblies = Ac.Mui.Localization.GetString("comboBoxItemSmartAssemblies");
        /// <summary>
        /// string constant from the internet source
        /// </summary>
        public static string CutOpeningPro = Ac.Mui.Localization.GetString("comboBoxItemCutOpeningPro");
        /// <summary>
        /// string constant from the internet source
        /// </summary>
        public static string SustainableDesign = Ac.Mui.Localization.GetString("comboBoxItemSustainableDesign");
        /// <summary>
        /// string constant from the internet source
        /// </summary>
        public static string WoodFraming = Ac.Mui.Localization.GetString("comboBoxItemWoodFraming");
        /// <summary>
        /// string constant from the internet source
        /// </summary>
        public static string MEPEngineeringPro = Ac.Mui.Localization.GetString("comboBoxItemMEPEngineeringPro");
        /// <summary>
        /// string constant from the internet source
        /// </summary>
        public static string SmartBrowserPro = Ac.Mui.Localization.GetString("comboBoxItemSmartBrowserPro");

        /// <summary>
        /// string constant for CloudManage roles
        /// </summary>
        public const string CloudManageRole = "manage";

        #region "SynchronizationStatus"
        public enum SynchronizationStatus
        {
            NewFiles = 1,
            UpdatedFiles,
            NewAndUpdatedFiles,
            NoModifications
        }
        #endregion

        #region "GetSubcategoriesFileName"
        /// <summary>
        /// With CultureInfo.CurrentCulture.TwoLetterISOLanguageName = "nl" return a different file name for the Subcategories location
        /// </summary>
        /// <param name="directory"></param>
        /// <returns></returns>
        public static string GetSubcategoriesFileNameByRegionalSettings(string directory)
        {
            string result = "SubCategories.txt";
            try
            {
                int geoID = Utilities.RegionalUtilsHelper.GetMachineCurrentLocationGeoID(); // 244 - USA; 176 - Belgium
                string langSetFull = Utilities.RegionUtils.GetCurrentCultureInfoTwoLettersForLanguageSet();
                if (geoID == 176 || langSetFull == "nl")
                {
                    if (Utilities.InputOutputUtilities.FileExists(Path.Combine(directory, "SubCategories.nl.txt")))
                    {
                        result = "SubCategories.nl.txt";
                    }                    
                }
            }
            catch 
            {
            }
            return result;
        }
        #endregion

        #endregion

        #endregion
    }
}
